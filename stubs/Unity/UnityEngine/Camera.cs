// Stand-in for the Unity engine: Camera, a perspective (or orthographic) projection done with plain maths; it renders nothing.
namespace UnityEngine
{
    /// <summary>How a camera clears the screen (kept, unused).</summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    /// <summary>A camera: its projection maps world points to Screen pixels and back; nothing is drawn.</summary>
    public class Camera : Behaviour
    {
        public Camera()
        {
        }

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

        /// <summary>The camera now rendering (none renders: the main one).</summary>
        public static Camera current => main;

        public static Camera[] allCameras => FindObjectsOfType<Camera>();

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public RenderTexture targetTexture { get; set; }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public float aspect => (float)pixelWidth / pixelHeight;

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;

        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect => new Rect(0f, 0f, pixelWidth, pixelHeight);

        /// <summary>Draws nothing.</summary>
        public void Render()
        {
        }

        /// <summary>The pixel position of the world point; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            if (halfHeight <= 0f)
            {
                return new Vector3(pixelWidth / 2f, pixelHeight / 2f, local.z);
            }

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

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

        /// <summary>The ray from the camera through the pixel position.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }

            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ViewportPointToRay(Vector3 position) => ScreenPointToRay(ViewportToScreenPoint(position));

        private float HalfHeightAt(float distance) =>
            orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
    }
}
