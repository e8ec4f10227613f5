// Stand-in for the Unity engine: Camera, a perspective projection done with plain maths; it renders nothing.
namespace UnityEngine
{
    /// <summary>A camera: its projection maps world points to Screen pixels and back; nothing is drawn.</summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera; one is made (an object "Main Camera") when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.GameObjects)
                {
                    if (!go.isDestroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }

                var created = new GameObject("Main Camera") { tag = "MainCamera" };
                created.transform.position = new Vector3(0f, 1f, -10f);
                return created.AddComponent<Camera>();
            }
        }

        public float fieldOfView { get; set; } = 60f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public RenderTexture targetTexture { get; set; }

        private float aspect => (float)pixelWidth / pixelHeight;

        private int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;

        private int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        /// <summary>Draws nothing.</summary>
        public void Render()
        {
        }

        /// <summary>The pixel position of the world point; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            if (halfHeight <= 0f)
            {
                return new Vector3(pixelWidth / 2f, pixelHeight / 2f, local.z);
            }

            float halfWidth = halfHeight * aspect;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * pixelWidth, (local.y / halfHeight + 1f) * 0.5f * pixelHeight, local.z);
        }

        /// <summary>The world point at the pixel position, position.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            var local = new Vector3(
                (position.x / pixelWidth * 2f - 1f) * halfWidth,
                (position.y / pixelHeight * 2f - 1f) * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The ray from the camera through the pixel position.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        private float HalfHeightAt(float distance) => distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
    }
}
