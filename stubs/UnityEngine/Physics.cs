// Stand-in for Unity's physics: bodies keep velocity and take forces (mass 1), gravity holds what the
// scripts set, a ray along z finds a 3D or 2D box collider. It moves no body and finds no contact:
// the example moves bodies and delivers contacts. Not the real engine.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float gravityScale { get; set; } = 1;

        // A force acts for one fixed step; an impulse changes velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        // The force is given in the body's own frame.
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(transform.rotation * (Vector3)force, mode);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            bool instant = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
            velocity += instant ? force : force * Time.fixedDeltaTime;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }
    }

    // A 3D box: its object's position and scale.
    public class Collider : Component
    {
    }

    // A 2D box: its object's position and scale.
    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody => collider?.GetComponent<Rigidbody>();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Rigidbody2D rigidbody => collider?.GetComponent<Rigidbody2D>();
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { collider = FirstUnder<Collider>(ray) };
            return hit.collider != null;
        }

        // Along z: the first active collider whose box holds the ray's origin in x and y (edges included).
        internal static T FirstUnder<T>(Ray ray) where T : Component
        {
            foreach (T collider in Engine.LiveObjects.Select(g => g.GetComponent<T>()).Where(c => c != null))
            {
                Vector3 center = collider.transform.position;
                Vector3 size = collider.transform.lossyScale;
                if (System.Math.Abs(ray.origin.x - center.x) <= System.Math.Abs(size.x) / 2
                    && System.Math.Abs(ray.origin.y - center.y) <= System.Math.Abs(size.y) / 2)
                {
                    return collider;
                }
            }
            return null;
        }

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        // A 3D ray against 2D colliders; no hit leaves collider null.
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            return new RaycastHit2D { collider = Physics.FirstUnder<Collider2D>(ray) };
        }

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
        }
    }
}
