// Stand-in for the Unity engine: Physics (a ray hits the colliders' boxes), Collider, Rigidbody and ParticleSystem; they keep what is set on them.
namespace UnityEngine
{
    /// <summary>Physics queries: a ray hits the nearest box (bounds) of an enabled collider of an active object.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var ray = new Ray(origin, direction);
            hitInfo = default;
            float nearest = maxDistance;
            foreach (GameObject go in EngineLoop.GameObjects)
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }

                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    if (collider.enabled && collider.bounds.IntersectRay(ray, out float distance) && distance <= nearest)
                    {
                        nearest = distance;
                        hitInfo = new RaycastHit { point = ray.GetPoint(distance), collider = collider };
                    }
                }
            }

            return hitInfo.collider != null;
        }
    }

    /// <summary>A collider: a unit box around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    /// <summary>A rigid body: keeps velocity and flags; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        /// <summary>Adds the force to the velocity (as an impulse on a unit mass): no simulation runs.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity += force;
            }
        }
    }

    /// <summary>A particle system: Play and Stop only mark it (and, if asked, its children's systems) as playing.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren) => SetPlaying(true, withChildren);

        public void Stop(bool withChildren) => SetPlaying(false, withChildren);

        private void SetPlaying(bool playing, bool withChildren)
        {
            isPlaying = playing;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.isPlaying = playing;
                }
            }
        }
    }
}
