// Stand-in for the Unity engine: Physics (nothing is hit), Collider, Rigidbody and ParticleSystem; they keep what is set on them.
namespace UnityEngine
{
    /// <summary>How a force is applied.</summary>
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2,
    }

    /// <summary>Physics queries: no ray hits anything here.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray) => false;

        public static bool Raycast(Ray ray, float maxDistance) => false;

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => false;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Miss(out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Miss(out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Miss(out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction) => false;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Miss(out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Miss(out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Miss(out hitInfo);

        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];

        private static bool Miss(out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }

    /// <summary>A collider: bounds around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(Size, transform.lossyScale));

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual Vector3 Size => Vector3.one;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !bounds.IntersectRay(ray, out float distance) || distance > maxDistance)
            {
                return false;
            }

            hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.GetPoint(distance) };
            return true;
        }
    }

    /// <summary>A box collider.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 Size => size;
    }

    /// <summary>A sphere collider.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override Vector3 Size => Vector3.one * radius * 2f;
    }

    /// <summary>A capsule collider.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        internal override Vector3 Size => new Vector3(radius * 2f, height, radius * 2f);
    }

    /// <summary>A mesh collider.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>A rigid body: keeps velocity and flags; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float mass { get; set; } = 1f;

        public float drag { get; set; }

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>Adds the force to the velocity (as an impulse on a unit of time): no simulation runs.</summary>
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Acceleration ? force : force / (mass > 0f ? mass : 1f);
            }
        }

        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));

        public void AddTorque(Vector3 torque)
        {
        }

        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void Sleep()
        {
        }

        public void WakeUp()
        {
        }
    }

    /// <summary>A particle system: Play and Stop only mark it as playing.</summary>
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying => playing;

        public bool isStopped => !playing;

        public int particleCount => 0;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    child.playing = true;
                }
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.playing = false;
                }
            }
        }

        public void Pause() => playing = false;

        public void Clear()
        {
        }

        public void Simulate(float t)
        {
        }

        public bool IsAlive() => playing;
    }
}
