// Stand-in for the Unity 4 engine, not the engine: the built-in components and assets that the
// game's scripts call. Nothing is simulated, drawn or heard: values are kept so the code can read
// them back, and what a player would see or hear (a text, a texture, a sound, the music) is printed.
using System.Globalization;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float angularDrag;
        public bool isKinematic;
    }

    public class Collider2D : Component
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>A contact of two bodies; here the host makes one with a single contact point.</summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly ContactPoint2D[] contacts;

        public Collision2D(GameObject pObject, Vector2 pv2Point)
        {
            gameObject = pObject;
            contacts = new ContactPoint2D[] { new ContactPoint2D { point = pv2Point } };
        }

        public Transform transform { get { return gameObject.transform; } }
    }

    public class Camera : Component
    {
        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject oObject in Engine.Objects)
                {
                    if (oObject.tag == "MainCamera" && oObject.activeInHierarchy) return oObject.GetComponent<Camera>();
                }
                return null;
            }
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        private Material mMaterial;

        /// <summary>This renderer's own material, made on first use as the engine does.</summary>
        public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Texture : Object
    {
    }

    public class GUITexture : Component
    {
        private Texture mTexture;

        public Texture texture
        {
            get { return mTexture; }
            set { mTexture = value; Debug.Log(name + " shows " + value.name); }
        }
    }

    public class GUIText : Component
    {
        private string mStrText;

        public string text
        {
            get { return mStrText; }
            set { mStrText = value; Debug.Log("text " + name + ": " + value); }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Debug.Log("music " + clip.name); }

        public void Pause() { isPlaying = false; Debug.Log("music paused"); }

        public void PlayOneShot(AudioClip pClip, float pfVolume)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "sound {0} {1:0.##}", pClip.name, pfVolume));
        }
    }
}
