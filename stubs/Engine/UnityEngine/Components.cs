// Stand-in for Unity's built-in components and assets (colliders, renderers, camera, textures): headless, no rendering or physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
    }

    public class CharacterController : Collider { }

    public class Renderer : Component
    {
        Material mSharedMaterial;
        [System.NonSerialized] bool mOwnMaterial;
        // As in Unity: reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!mOwnMaterial)
                {
                    // The copy keeps the source's name, where Unity appends " (Instance)". With no
                    // shared material, a blank "Default-Material" is made.
                    mSharedMaterial = mSharedMaterial == null ? new Material { name = "Default-Material" } : new Material(mSharedMaterial);
                    mOwnMaterial = true;
                }
                return mSharedMaterial;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        [System.NonSerialized] readonly System.Collections.Generic.HashSet<string> mKeywords = new System.Collections.Generic.HashSet<string>();
        public Texture mainTexture;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mKeywords.UnionWith(source.mKeywords);
        }
        public void EnableKeyword(string keyword) => mKeywords.Add(keyword);
        public void DisableKeyword(string keyword) => mKeywords.Remove(keyword);
    }

    // No sound is played: the source keeps its settings.
    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool loop;
        public float volume = 1f;
    }

    // Art is not shipped: a texture is a named blank placeholder.
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(mBytes);
        public byte[] bytes => mBytes;
        public override string ToString() => text;
    }

    // Screen mapping is a plain orthographic (or pinhole) projection in the camera's frame.
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>
        /// Takes the Camera of the first object tagged MainCamera, even a disabled one. Unity skips
        /// disabled cameras.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        /// <summary>
        /// Always the full screen, where Unity follows the camera's viewport rect.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// Pixels per world unit at depth z. An orthographic size of 5 on a 600-pixel screen gives
        /// 60. Perspective with a 60 degree field at depth 10 gives 300 / tan 30 / 10, about 52.
        /// Depth 0 is treated as 1, so ScreenToWorldPoint at z 0 gives a point on the camera plane
        /// offset from the centre, not the camera position that Unity returns.
        /// </summary>
        float PixelsPerUnit(float z) => orthographic
            ? pixelHeight / (2f * orthographicSize)
            : pixelHeight * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / (z == 0f ? 1f : z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float k = PixelsPerUnit(v.z);
            return new Vector3(v.x * k + pixelWidth * 0.5f, v.y * k + pixelHeight * 0.5f, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float k = PixelsPerUnit(s.z);
            Vector3 v = new Vector3((s.x - pixelWidth * 0.5f) / k, (s.y - pixelHeight * 0.5f) / k, s.z);
            return transform.position + transform.rotation * v;
        }
    }
}
