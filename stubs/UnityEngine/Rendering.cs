// Stand-ins for Unity's rendering types (Camera, ParticleSystem, renderers, Material, textures, GUI,
// Screen, RenderSettings): nothing is drawn; they only keep the values the scripts set and read.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer owner;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material mat;

        // Reading it gives this renderer its own instance (also after Instantiate copied the field).
        public Material material
        {
            get
            {
                if (mat == null || !ReferenceEquals(mat.owner, this))
                {
                    // Only the color is carried into the new instance. Unity copies every property
                    // of the shared material.
                    mat = new Material { color = mat != null ? mat.color : Color.white, owner = this };
                }
                return mat;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The size changes at once and the fullscreen argument is ignored. Unity applies the
        /// switch only after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void ResetStatics()
        {
            width = 1280;
            height = 720;
        }
    }

    public static class RenderSettings
    {
        public static bool fog;

        internal static void ResetStatics()
        {
            fog = false;
        }
    }
}
