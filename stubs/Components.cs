// Stand-in for the game engine (namespace UnityEngine): cameras, renderers, materials, textures,
// colliders, animation, particles, light and GUI styles. They hold state only; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        /// <summary>Called for each enabled camera of an active object before it draws.</summary>
        public static CameraCallback onPreRender;

        public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject o in FrameLoop.objects)
                {
                    Camera c = o.GetComponent<Camera>();
                    if (c != null && c.enabled && o.tag == "MainCamera" && o.activeInHierarchy)
                        return c;
                }
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Animation : Component
    {
        /// <summary>The clip playing, null when stopped.</summary>
        public string clip;
        public void CrossFade(string animation) { clip = animation; }
        public void Stop() { clip = null; }
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public void Emit(int count) { emitted += count; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Font : Object { }

    public class GUISkin : Object { }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
    }

    public enum TextAnchor { UpperLeft, UpperCenter }
}
