// Stand-in for the Unity engine: math types, sprites and textures, the sprite renderer and audio.
// Nothing is drawn; AudioSource.PlayOneShot prints what it plays.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Log(float f, float p) => MathF.Log(f, p);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public enum TextureFormat { RGBA32 }

    public enum SpriteMeshType { FullRect }

    public class Texture2D : Object
    {
        readonly Color[] itsPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            itsPixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public int width { get; }
        public int height { get; }
        /// <summary>
        /// An out-of-range coordinate throws or lands in another row in this stub, whereas Unity
        /// clamps or repeats it by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => itsPixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => itsPixels[y * width + x] = color;
        /// <summary>
        /// Empty in this stub, where pixels live only in the array; in Unity it uploads the set
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Returns an empty sprite that keeps none of its arguments, unlike Unity, whose sprite
        /// holds the texture, rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) =>
            new Sprite();

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
            Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
        public Color color = new Color(1f, 1f, 1f);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Console.WriteLine($"[sound] {clip.name} at {volumeScale * AudioListener.volume:0.00}");
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
