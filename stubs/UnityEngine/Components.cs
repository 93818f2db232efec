// Stand-in for the Unity engine: the components the scripts use. Physics moves bodies and finds
// overlapping boxes; sound, particles, renderers and the UI only keep their state.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract Vector2 halfSize { get; }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // Boxes overlap by centres and half sizes only, ignoring rotation and scale, unlike
            // Unity.
            return Math.Abs(a.x - b.x) < halfSize.x + other.halfSize.x && Math.Abs(a.y - b.y) < halfSize.y + other.halfSize.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1.0f, 1.0f);
        internal override Vector2 halfSize => size * 0.5f;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after Play; Unity's turns false once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Stop() => isPlaying = false;
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
    }
}
