// Stand-in for the Unity engine, not Unity: camera, animation, sound and sprites.
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic, looking down the z axis at the world around its position
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        private float Height => 2 * orthographicSize;
        private float Width => Height * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - 0.5f) * Width, eye.y + (position.y - 0.5f) * Height, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / Width + 0.5f, (position.y - eye.y) / Height + 0.5f, position.z - eye.z);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here, and an unset one reads false; Unity only knows parameters
        /// defined in the animator's controller and warns on others.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// isPlaying never turns false here, while Unity clears it when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    // A one-unit sprite at its object's scale
    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;

        public Bounds bounds => new Bounds { size = new Vector3(transform.localScale.x, transform.localScale.y, 0) };
    }

    public struct Bounds
    {
        public Vector3 size;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
