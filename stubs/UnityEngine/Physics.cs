// Stand-in for Unity's physics: colliders, Rigidbody2D and Physics.Raycast against box colliders.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }
    }

    /// <summary>A box given by center and size in the local space of its transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Hit(Ray ray, out float distance)
        {
            var t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            o -= center;
            float near = 0f, far = float.MaxValue;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float e = size[i] * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < -e || o[i] > e) return false; continue; }
                float a = (-e - o[i]) / d[i], b = (e - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(a, b));
                far = Mathf.Min(far, Mathf.Max(a, b));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    /// <summary>Moves by its velocity each physics step; no gravity or collisions (no caller needs them).</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType(typeof(Rigidbody2D)))
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * deltaTime;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float maxDistance = Mathf.Infinity;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                float d;
                if (!c.enabled || !c.Hit(ray, out d) || d > maxDistance) continue;
                maxDistance = d;
                hitInfo = new RaycastHit { collider = c };
                found = true;
            }
            return found;
        }
    }
}
