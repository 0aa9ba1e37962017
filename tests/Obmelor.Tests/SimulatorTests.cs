/*
 * Runs the simulator host on the UnityEngine classes and checks the car's motion and bus traffic
 * in the Hand, MapRecording, Unity and LCM modes. Run takes a mode name and a number, and in Hand
 * mode further fields: two values and sometimes a key letter, X or G. Each test uses its own
 * vehicle index so the hosts' messages stay apart. Three tests write or delete the route file,
 * hence the "route file" collection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using obu_lcm;
using Obmelor.Map;
using Obmelor.Message;
using Obmelor.Sim;
using UnityEngine;
using Xunit;

namespace Obmelor.Tests
{
    [Collection("route file")]
    public class SimulatorTests
    {
        [Fact]
        public void HandModeDrivesTurnsBrakesResetsAndPublishes()
        {
            LcmTransfer<ins_info> ins = new LcmTransfer<ins_info>("ins_info", 41) { data = new ins_info() };
            LcmTransfer<vehicle_info> vehicle = new LcmTransfer<vehicle_info>("vehicle_info", 41) { data = new vehicle_info() };
            // The receivers start before the host, so every message it publishes is counted.
            ins.StartRecieve();
            vehicle.StartRecieve();
            UnityHost host = new UnityHost(41, false);
            host.Run("Hand:60:0.5:0.5");
            Assert.Equal(GearType.D, host.drive.gearType);
            Vector3 position = host.car.transform.position;
            Assert.True(position.z > 0.5 && position.x > 0 && host.car.transform.eulerAngles.y > 0);
            Assert.True(TestRoute.WaitFor(() => ins.data.lat > 0 && ins.data.longitudinal_speed > 0 && vehicle.data.vehicle_speed > 0));
            host.Run("Hand:5:0:0:X");
            Assert.Equal(0, host.drive.Speed);
            host.Run("Hand:1:0:0:G");
            // These exact floats hold only while the host moves the car by the same arithmetic
            // each frame; any change there changes them.
            Assert.Equal((9.200014f, -8.800428f, 329.082f), (host.car.transform.position.x, host.car.transform.position.z, host.car.transform.eulerAngles.y));
            host.Quit();
        }

        [Fact]
        public void MapRecordingWritesTheDrivenPathWhenTheModeIsLeft()
        {
            // The file is deleted first so that the check after MapRecording shows that nothing is
            // written until the mode is left.
            File.Delete(MapMatcher.TextMapFile);
            UnityHost host = new UnityHost(42, false);
            host.Run("Hand:50:0:1");
            host.Run("MapRecording:100");
            Assert.False(File.Exists(MapMatcher.TextMapFile));
            host.Run("Hand:1:0:0:X");
            host.Quit();
            string[] lines = File.ReadAllLines(MapMatcher.TextMapFile);
            Assert.True(lines.Length > 1);
            SimpleLocation last = null;
            foreach (string line in lines)
            {
                string[] values = line.Split(',');
                // Each line is lat,lon parsed with the invariant culture. Converted back to X and
                // Y, every point lies near x = 0 beyond y = 1, and each point is more than 0.9
                // from the one before.
                SimpleLocation p = new SimpleLocation { lat = double.Parse(values[0], CultureInfo.InvariantCulture), lon = double.Parse(values[1], CultureInfo.InvariantCulture) };
                p.CalcXY();
                Assert.True(Math.Abs(p.X) < 0.01 && p.Y > 1);
                Assert.True(last == null || p.Y - last.Y > 0.9);
                last = p;
            }
        }

        [Fact]
        public void UnityModeFollowsTheLocalRouteAndReports()
        {
            TestRoute.Write(2, 100, 10);
            LcmTransfer<control_info_report> report = new LcmTransfer<control_info_report>("control_info_report", 43) { data = new control_info_report() };
            report.StartRecieve();
            UnityHost host = new UnityHost(43, true);
            // The host moves these two objects, and their z values end 10 apart, with the target
            // ahead of the match.
            host.drive.matchObject = new GameObject();
            host.drive.targetObject = new GameObject();
            host.Run("Unity:60");
            Assert.Equal(GearType.D, host.drive.gearType);
            Assert.True(host.drive.Steer > 0 && host.drive.Accel > 0);
            Assert.Equal(10, host.drive.targetObject.transform.position.z - host.drive.matchObject.transform.position.z, 3);
            float match = host.drive.matchObject.transform.position.z;
            host.Run("Unity:60");
            Assert.True(host.drive.matchObject.transform.position.z > match && host.car.transform.position.x > 0);
            Assert.True(report.recvCount > 0 && report.data.accel_value > 0);
            host.Quit();
        }

        [Fact]
        public void UnityModeWithoutARouteHoldsStillUntilPlanningSendsOne()
        {
            File.Delete(MapMatcher.TextMapFile);
            UnityHost host = new UnityHost(44, true);
            // A control on the same index 44 also takes the route from the bus, which the last
            // assert checks.
            SimControl control = new SimControl(44);
            control.Init(OperatingType.LCM);
            control.Init();
            host.Run("Unity:10");
            // Without a route the host holds gear P with a brake of 30000, and the car stays at z
            // = 0.
            Assert.Equal((GearType.P, 30000.0, 0f), (host.drive.gearType, host.drive.Brake, host.car.transform.position.z));
            mt_info_report route = new mt_info_report { num_of_points = 50, points = new nav_points[50] };
            for (int i = 0; i < 50; i++)
            {
                route.points[i] = new nav_points { p_y = i, p_v = 3, p_g = 3 };
            }
            LCM.LCM.LCM lcm = new LCM.LCM.LCM(new string[] { Obu.Platoon.LcmUrl(44) });
            // The route is published only once, and the host then drives it in gear D.
            lcm.Publish("mt_info_report", route);
            host.Run("Unity:40");
            Assert.Equal(GearType.D, host.drive.gearType);
            Assert.True(host.car.transform.position.z > 0);
            Assert.True(TestRoute.WaitFor(() => control.mapMatcher.GetLength() == 50));
            control.Close();
            host.Quit();
            lcm.Close();
        }

        [Fact]
        public void LcmModeDrivesFromTheReceivedControlCommand()
        {
            LcmTransfer<control_cmd> cmd = new LcmTransfer<control_cmd>("control_cmd", 45, 20) { data = new control_cmd { gear_level = 3, accel_value = 10, steer_angle = -600 } };
            UnityHost host = new UnityHost(45, false);
            cmd.StartSend();
            host.Run("LCM:50");
            // For a command of −600 steer and 10 throttle the host reads −30 and 80, and the
            // negative steer takes the car to x < 0.
            Assert.Equal((GearType.D, -30.0, 80.0), (host.drive.gearType, host.drive.Steer, host.drive.Accel));
            Assert.True(host.car.transform.position.z > 0 && host.car.transform.position.x < 0);
            // The sender keeps publishing this data, so gear 0 reaches the host, which goes to P
            // and stops.
            cmd.data.gear_level = 0;
            host.Run("LCM:10");
            Assert.Equal((GearType.P, 0.0), (host.drive.gearType, host.drive.Speed));
            cmd.StopSend();
            host.Quit();
        }

        [Fact]
        public void QuitClosesEveryLink()
        {
            LcmTransfer<ins_info> ins = new LcmTransfer<ins_info>("ins_info", 46) { data = new ins_info() };
            ins.StartRecieve();
            UnityHost host = new UnityHost(46, false);
            host.Run("Unity:5");
            host.Quit();
            Assert.True(TestRoute.WaitFor(() => ins.recvCount > 0));
            // A message may still be in flight after Quit. The 100 ms lets it land before the
            // count is taken, and the 300 ms with no new messages shows that the host has stopped
            // publishing.
            Thread.Sleep(100);
            int count = ins.recvCount;
            Thread.Sleep(300);
            Assert.Equal(count, ins.recvCount);
        }
    }
}
