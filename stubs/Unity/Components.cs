// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the assets and built-in components
// that the scripts call. Nothing is drawn or heard; the audio, texture and UI parts keep only the
// state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>
        /// Copies a material; null gives a blank one.
        /// </summary>
        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                colors = new Dictionary<string, Color>(source.colors);
            }
        }

        public Color GetColor(string property)
        {
            Color color;
            colors.TryGetValue(property, out color);
            return color;
        }

        public void SetColor(string property, Color color) { colors[property] = color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField]
        private Material sharedMaterial;
        private bool ownMaterial;

        /// <summary>
        /// As in Unity, the first read gives this renderer its own copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                }
                ownMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    /// <summary>
    /// A sphere of the given radius around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public enum ForceMode { Impulse }

    /// <summary>
    /// Keeps the velocity that impulses give it (mass 1); the stand-in does not move bodies.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }
    }

    public class Collision
    {
        public Collider collider { get; private set; }

        public Collision(Collider collider)
        {
            this.collider = collider;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>
        /// Plays a clip over whatever is playing; nothing is heard here.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Reads the screen into the texture; with nothing drawn there is nothing to keep.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Canvas : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
