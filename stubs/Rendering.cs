// Stand-in for Unity's camera, renderers and their visibility, 2D trigger colliders, animators (the host tells
// each what its states' clips do), legacy Animation, particles and audio. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect and pivot are ignored in this stub, unlike Unity, which cuts the sprite from that
        /// area of the texture and sets its origin at the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "sprite" };
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public byte[] bytes = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get
            {
                // The camera's own enabled flag is not checked here, unlike Unity, where
                // Camera.main gives only an enabled camera tagged MainCamera.
                foreach (GameObject g in Engine.objects)
                    if (!g.destroyed && g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        internal float halfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// This stub treats every camera as orthographic and ignores the camera's rotation, while
        /// Unity also maps points for perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2 * halfWidth, c.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2 * halfWidth) * Screen.width + Screen.width / 2f, (position.y - c.y) / (2 * orthographicSize) * Screen.height + Screen.height / 2f, position.z - c.z);
        }
    }

    public class Renderer : Component
    {
        internal bool visible;
        public bool enabled { get; set; } = true;
        public bool isVisible => visible;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // Once a frame: a renderer is visible while its bounds overlap the main camera's view.
        internal static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 c = cam.transform.position;
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Renderer r in g.GetComponents<Renderer>())
                {
                    Vector3 p = r.transform.position, s = r.transform.lossyScale;
                    // Bounds come from position and lossyScale alone, and only the main camera
                    // counts, unlike Unity, which tests a renderer's drawn bounds against every
                    // camera, the scene view included.
                    bool now = r.enabled && Math.Abs(p.x - c.x) < cam.halfWidth + Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) < cam.orthographicSize + Math.Abs(s.y) / 2;
                    if (now == r.visible) continue;
                    r.visible = now;
                    g.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        internal bool HasBody()
        {
            for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.GetComponent<Rigidbody2D>() != null) return true;
            return false;
        }

        // Circles and axis-aligned boxes, scaled by lossyScale.
        internal bool Overlaps(Collider2D other)
        {
            // Rotation is ignored in this stub, unlike Unity's 2D physics, which turns box
            // colliders with their transform.
            Vector3 a = transform.position, b = other.transform.position;
            if (this is CircleCollider2D ca && other is CircleCollider2D cb)
                return (a - b).magnitude < ca.Radius() + cb.Radius();
            if (this is BoxCollider2D ba && other is BoxCollider2D bb)
            {
                Vector2 ha = ba.Half(), hb = bb.Half();
                return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y;
            }
            CircleCollider2D circle = this as CircleCollider2D ?? other as CircleCollider2D;
            BoxCollider2D box = this as BoxCollider2D ?? other as BoxCollider2D;
            if (circle == null || box == null) return false;
            Vector3 p = circle.transform.position, q = box.transform.position;
            Vector2 h = box.Half();
            float dx = Math.Max(Math.Abs(p.x - q.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - q.y) - h.y, 0);
            return dx * dx + dy * dy < circle.Radius() * circle.Radius();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float Radius() => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal Vector2 Half() => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        class Clip { public float length; public string onEnd, next, when; public GameObject show, hide; }
        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "New State";
        float played;
        bool ended;

        /// <summary>
        /// The host tells what a state's clip does: its length, the event it sends at its end, the state it goes to
        /// (only while the bool named by when is true, where one is named), and the panel it shows or hides as it starts.
        /// </summary>
        public void SetClip(string stateName, float length, string onEnd = null, string next = null, GameObject show = null, GameObject hide = null, string when = null) =>
            clips[stateName] = new Clip { length = length, onEnd = onEnd, next = next, show = show, hide = hide, when = when };

        public string currentState => state;

        public void Play(string stateName)
        {
            state = stateName;
            played = 0;
            ended = false;
            if (!clips.TryGetValue(stateName, out Clip clip)) return;
            clip.hide?.SetActive(false);
            clip.show?.SetActive(true);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;

        internal void Advance(float dt)
        {
            if (!enabled || ended || !clips.TryGetValue(state, out Clip clip)) return;
            played += dt;
            if (played < clip.length) return;
            ended = true;
            string from = state;
            if (clip.onEnd != null) gameObject.SendMessage(clip.onEnd);
            if (clip.next != null && state == from && (clip.when == null || parameters.TryGetValue(clip.when, out object on) && (bool)on)) Play(clip.next);
        }
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Both overloads always return true here, unlike Unity, which returns false when the named
        /// clip cannot be played.
        /// </summary>
        public bool Play() { playing = "default"; return true; }
        public bool Play(string animation) { playing = animation; return true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public AudioClip clip { get; set; }
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; } = true;
    }
}
