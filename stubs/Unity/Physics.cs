// Stand-in for Unity's physics: every collider is an axis-aligned box of `size` around its
// transform's position; the CharacterController stops on a floor at y = 0.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal bool Contains(Vector3 point) => !Apart(point, Vector3.zero);

        internal bool Overlaps(Collider other) => !Apart(other.transform.position, other.size);

        private bool Apart(Vector3 center, Vector3 otherSize)
        {
            var own = transform.position;
            for (var i = 0; i < 3; i++)
            {
                if (System.MathF.Abs(center[i] - own[i]) > (size[i] + otherSize[i]) / 2)
                    return true;
            }
            return false;
        }

        internal bool Intersects(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            var center = transform.position;
            for (var i = 0; i < 3; i++)
            {
                float origin = ray.origin[i], direction = ray.direction[i];
                float low = center[i] - size[i] / 2, high = center[i] + size[i] / 2;
                if (direction == 0)
                {
                    if (origin < low || origin > high)
                        far = -1;
                    continue;
                }
                float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
                near = System.MathF.Max(near, System.MathF.Min(t1, t2));
                far = System.MathF.Min(far, System.MathF.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            var position = transform.position + motion;
            isGrounded = position.y <= 0;
            if (isGrounded)
                position.y = 0;
            transform.position = position;
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // A zero direction gives NaN components here, since 1 / 0 is infinity and infinity
            // times zero is NaN; Unity's Ray gives a zero direction instead.
            this.direction = direction * (1 / direction.magnitude);
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in here; Unity's RaycastHit also reports point, normal and
        /// distance.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active collider along the ray within maxDistance; colliders holding the
        /// ray's origin are skipped.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var collider in Engine.Live<Collider>())
            {
                if (collider.Contains(ray.origin) || !collider.Intersects(ray, out var distance) || distance > maxDistance)
                    continue;
                maxDistance = distance;
                hitInfo = new RaycastHit { collider = collider };
            }
            return hitInfo.collider != null;
        }
    }
}
