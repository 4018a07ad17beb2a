// Stand-in for Unity's physics, camera and input (UnityEngine). There is no solver: colliders are spheres for
// Physics.Raycast, a Rigidbody keeps its values, and the host delivers contacts with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } }
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }

        // Nearest enabled sphere collider of an active object along the ray; triggers are not hit, nor a collider the ray starts in.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 d = direction.normalized;
            hitInfo = new RaycastHit { distance = maxDistance };
            // Only sphere colliders can be hit, and triggers are skipped even though Unity's
            // default settings let rays hit triggers.
            foreach (SphereCollider c in Host.ActiveComponents().OfType<SphereCollider>())
            {
                if (!c.enabled || c.isTrigger) continue;
                Vector3 m = origin - c.transform.position;
                float outside = Vector3.Dot(m, m) - c.radius * c.radius;
                float b = Vector3.Dot(m, d);
                if (outside <= 0 || b * b - outside < 0) continue;
                float t = -b - Mathf.Sqrt(b * b - outside);
                if (t >= 0 && t <= hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider is object;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return Host.objects.Where(o => o.CompareTag("MainCamera") && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is object); }
        }

        float Scale { get { return (float)Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f); } }

        // The camera looks along +Z.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The camera's rotation is ignored, unlike Unity, which turns the ray with the
            // camera's transform.
            return new Ray(transform.position, new Vector3((pos.x - Screen.width / 2f) * Scale, (pos.y - Screen.height / 2f) * Scale, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x / d.z / Scale, Screen.height / 2f + d.y / d.z / Scale, d.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1080 by 1920 in this stub, unlike Unity, which reports the
        /// size of the actual display or window.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host sets the touches and key presses of a frame (Host.Touch, Host.Press); a touch moves the mouse too.
    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }
}
