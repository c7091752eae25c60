// Stands in for the engine's built-in components: Renderer, AudioSource, Collider, BoxCollider, Camera (they keep their values; nothing is drawn or played).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [System.NonSerialized] Material own;
        /// <summary>The same per-renderer material on every access.</summary>
        public Material material { get { if (own == null) own = new Material(null); return own; } }
        public string sortingLayerName { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float spatialBlend { get; set; }
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 1f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

        /// <summary>Orthographic: the screen's height spans twice orthographicSize around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) / unit, Screen.height / 2f + (p.y - c.y) / unit, p.z);
        }
    }
}
