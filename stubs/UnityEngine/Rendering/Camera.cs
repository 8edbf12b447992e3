// Stand-in for Unity's UnityEngine.Camera: keeps its settings; main is the first live camera named "Main Camera" (Unity's default), else the first live camera; point conversions and rays use its transform and an orthographic or perspective frustum of Screen's size; Render draws nothing.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    // Unity instead picks the first enabled camera tagged MainCamera and gives
                    // null when no camera has that tag; here the name decides, and any live camera
                    // is the fallback.
                    if (c.gameObject.name == "Main Camera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }

        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 v = ScreenToViewportPoint(pos);
            float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * halfH * aspect, (v.y - 0.5f) * 2f * halfH, orthographic ? 0f : 1f);
            Quaternion rot = transform.rotation;
            return orthographic ? new Ray(transform.position + rot * local, rot * Vector3.forward) : new Ray(transform.position, (rot * local).normalized);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH == 0f) halfH = 1e-6f;
            return new Vector3(0.5f + p.x / (2f * halfH * aspect), 0.5f + p.y / (2f * halfH), p.z);
        }
    }
}
