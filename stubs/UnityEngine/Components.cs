// Stand-in for Unity's components and assets that the game reads: Camera, Renderer,
// SpriteRenderer, Rigidbody2D, RectTransform, Animation, AudioSource, AudioClip, Sprite and
// Texture2D. Nothing is rendered, simulated or played back: a sound is printed.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Camera.main scans the engine's object list, and the other types hold data that scene code
    /// sets, with Animation copying its states when cloned.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    /// <summary>
    /// Orthographic, 5 units from the centre to the top of the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera, this takes the
        /// first enabled Camera on an active object, tag or not.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // A fixed 10 units of screen height, unlike Unity, which uses the camera's
            // orthographic size; rotation is ignored. With 600 pixels of height, the top edge lies
            // 5 units above the camera.
            float unitsPerPixel = 10f / Screen.height;
            Vector3 fromCentre = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
            return transform.position + new Vector3(fromCentre.x * unitsPerPixel, fromCentre.y * unitsPerPixel, fromCentre.z);
        }
    }

    /// <summary>
    /// The bounds are set by the scene.
    /// </summary>
    public class Renderer : Component
    {
        public Bounds bounds;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>
    /// A flag only: there is no physics.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public class RectTransform : Component
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    /// <summary>
    /// Its states are named by the scene; no clip is played back.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();

        public bool isPlaying { get; private set; }
        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddState(string name)
        {
            states.Add(new AnimationState { name = name });
        }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public IEnumerator GetEnumerator()
        {
            return states.GetEnumerator();
        }

        internal override Component Clone()
        {
            Animation clone = (Animation)base.Clone();
            clone.states = states.Select(s => new AnimationState { name = s.name, speed = s.speed }).ToList();
            return clone;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Prints what it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Play " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("Stop " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("PlayOneShot " + clip?.name + " " + volumeScale.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Rect textureRect;
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, textureRect = rect };
        }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Object
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Format and mipChain are ignored here, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            colors.CopyTo(pixels, 0);
        }

        public void Apply()
        {
        }

        /// <summary>
        /// A PNG's header gives the size; its pixels are not decoded, as nothing is drawn.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data.Length < 24 || !data.Take(8).SequenceEqual(signature))
            {
                return false;
            }
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            pixels = new Color[width * height];
            return true;
        }
    }
}
