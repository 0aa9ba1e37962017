using UnityEngine;
using Obmelor.System;

/// <summary>
/// Reads speed and heading off the scene for WheelDrive. Headings are degrees from the scene's +z
/// toward +x, as MathTool.CalcAngle measures them with scene z as map Y.
/// </summary>
public class U3dUtility
{
    private static double lastYaw = double.NaN;

    /// <summary>
    /// The body's speed in m/s.
    /// </summary>
    public static double GetSpeed(Rigidbody rigidbody)
    {
        return rigidbody.velocity.magnitude;
    }

    /// <summary>
    /// The heading in degrees, 0..360.
    /// </summary>
    public static double GetYaw(Transform transform)
    {
        return transform.eulerAngles.y;
    }

    /// <summary>
    /// Degrees a second since the previous call; the first call gives 0.
    /// </summary>
    public static double GetYawSpeed(double yaw)
    {
        double yawSpeed = double.IsNaN(lastYaw) ? 0 : MathTool.AngleFormat(yaw - lastYaw) / Time.deltaTime;
        lastYaw = yaw;
        return yawSpeed;
    }
}
