// Stand-in for the Unity engine (UnityEngine): Camera projections (perspective and orthographic) and Screen, a fixed size.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }
        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
        }
        /// <summary>
        /// The camera's rect is ignored, so the view always covers the whole fixed screen, unlike
        /// Unity, where rect sets pixelWidth, pixelHeight, aspect and the mapping to screen space.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public float pixelWidth { get { return Screen.width; } }
        public float pixelHeight { get { return Screen.height; } }

        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeightAt(v.z);
            if (h == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, v.z);
            return new Vector3((v.x / (h * aspect) + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z);
            var v = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * v;
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

        // Whether the object's position lies in the view of this camera, on a layer that it draws.
        internal bool Sees(GameObject go)
        {
            if ((cullingMask & (1 << go.layer)) == 0) return false;
            Vector3 v = WorldToViewportPoint(go.transform.position);
            return (orthographic || v.z > nearClipPlane) && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
        public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 320f; } }
        public static bool showCursor { get; set; }
        public static int sleepTimeout { get; set; }
    }
}
