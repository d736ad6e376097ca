// Stand-in for Unity (a host, not rebuilt): renderers, materials, textures, camera, audio, particles, rigidbodies and colliders; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is drawn: a texture keeps no pixels.
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) {}
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) {}
    }

    public class Sprite : Object
    {
    }

    // Missing art: a blank placeholder texture per path.
    public static class Resources
    {
        static readonly Dictionary<string, Texture2D> placeholders = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Unlike Unity, where Load gives null for a path with no asset, this stub gives a blank
        /// 1×1 Texture2D named after any path it is asked for, and the same one on every later
        /// call; so Load&lt;T&gt; with a T other than a texture type gives null for every path.
        /// </summary>
        public static Object Load(string path)
        {
            if (!placeholders.TryGetValue(path, out Texture2D texture))
                placeholders[path] = texture = new Texture2D(1, 1) { name = path };
            return texture;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        public Material() {}

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component
    {
        [SerializeField] Material materialValue;

        public bool enabled = true;

        /// <summary>
        /// In Unity, reading material gives this renderer its own copy of the shared material the
        /// first time; here the assigned Material itself comes back, or a new blank one if none was
        /// set.
        /// </summary>
        public Material material { get => materialValue ??= new Material(); set => materialValue = value; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class TrailRenderer : Renderer
    {
        // No trail points are kept: nothing is drawn.
        public void Clear() {}
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        // No renderer: nothing is drawn.
        public void Render() {}
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody found)
                        return found;
                return null;
            }
        }

        protected static Vector3 Abs(Vector3 v) => new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.position + Vector3.Scale(transform.lossyScale, center), Abs(Vector3.Scale(transform.lossyScale, size)));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = Abs(transform.lossyScale);
                float diameter = 2f * radius * System.Math.Max(scale.x, System.Math.Max(scale.y, scale.z));
                return new Bounds(transform.position + Vector3.Scale(transform.lossyScale, center), new Vector3(diameter, diameter, diameter));
            }
        }
    }

    public class Collision
    {
        internal Collision(Collider other) => collider = other;

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.body;
    }
}
