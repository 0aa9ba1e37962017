// A plain stand-in for the Unity engine: only the types and members that the project's scripts
// and the host example use. It does no rendering and no physics; the host example moves the car.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Here only null gives false; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Copy();
        }

        protected virtual Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        private List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        internal void CollectInChildren<T>(List<T> found) where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectInChildren(found);
            }
        }

        /// <summary>
        /// Instantiate copies only the name, position and rotation here, with no other components,
        /// no children and no "(Clone)" suffix; Unity copies the whole object with its components
        /// and children.
        /// </summary>
        protected override Object Copy()
        {
            GameObject copy = new GameObject(name);
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            gameObject.CollectInChildren(found);
            return found.ToArray();
        }

        /// <summary>
        /// Calls the named method of this component, as the engine calls Start and Update.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // Here only this component's method is called, and a missing method gives a
            // NullReferenceException; Unity calls the method on every script of the game object
            // and logs an error when none has it.
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// World and local positions are kept apart: moving a parent does not move its children.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition;
        public Quaternion rotation;
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class WheelCollider : Component
    {
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }

        /// <summary>
        /// The body is empty here; Unity sets the physics substeps for the vehicle's wheels.
        /// </summary>
        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold)
        {
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return (float)global::System.Math.Sqrt(x * x + y * y + z * z); }
        }
    }

    /// <summary>
    /// Holds the Euler angles alone, each in 0..360.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };
        }

        private static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }
    }

    public enum KeyCode
    {
        G,
        X
    }

    /// <summary>
    /// The host sets the axes and held keys that a frame reads.
    /// </summary>
    public static class Input
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            // An axis that was never set reads 0 here; Unity throws for an axis that is not in its
            // input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This value is fixed; in Unity it is the length of the last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            global::System.Console.WriteLine(message);
        }
    }

    public class TooltipAttribute : global::System.Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : global::System.Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
