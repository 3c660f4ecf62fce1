// Stand-in for Unity's built-in components and media: audio, particles, animator, camera rays and
// box colliders, textures (real pixels; PNG/JPG through StbImageWriteSharp and StbImageSharp),
// sprites and materials. Nothing is rendered or heard: each keeps the state other code reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        Unloaded,
        Loading,
        Loaded,
        Failed
    }

    public class AudioClip : Object
    {
        public AudioDataLoadState loadState = AudioDataLoadState.Loaded;
    }

    public class AudioSource : Behaviour
    {
        AudioClip current;
        bool playing;

        /// <summary>Setting another clip stops the one playing, as in Unity.</summary>
        public AudioClip clip
        {
            get { return current; }
            set
            {
                if (value != current) playing = false;
                current = value;
            }
        }

        /// <summary>Playing needs an enabled source on an active object, as in Unity.</summary>
        public bool isPlaying
        {
            get { return playing && enabled && gameObject.activeInHierarchy; }
        }

        public void Play()
        {
            playing = clip != null && enabled && gameObject.activeInHierarchy;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set so far, in order.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Camera : Behaviour
    {
        /// <summary>The screen's centre lies on the camera's position, one world unit a pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Quaternion q = transform.rotation;
            Vector3 offset = q * new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0);
            return new Ray(transform.position + offset, q * new Vector3(0, 0, 1));
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider of an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
            {
                foreach (BoxCollider box in go.components.OfType<BoxCollider>().Where(b => b.enabled))
                {
                    float d = Hit(ray, box);
                    if (d >= 0 && d < hit.distance)
                        hit = new RaycastHit { distance = d, collider = box, point = ray.origin + ray.direction * d };
                }
            }
            return hit.collider != null;
        }

        /// <summary>Distance to the box along the ray (slab test in the box's frame), or -1.</summary>
        static float Hit(Ray ray, BoxCollider box)
        {
            Transform t = box.transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 o = inv * (ray.origin - t.position) - box.center, d = inv * ray.direction;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
            float[] half = { box.size.x * t.localScale.x / 2, box.size.y * t.localScale.y / 2, box.size.z * t.localScale.z / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (Math.Abs(origin[i]) > half[i]) return -1;
                    continue;
                }
                float a = (-half[i] - origin[i]) / dir[i], b = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : -1;
        }
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32,
        ARGB32
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>The renderer is not rebuilt, so the screen reads as a blank image.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Array.Clear(pixels, 0, pixels.Length);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG()
        {
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }

        /// <summary>Decodes a PNG or JPG; null when the bytes are no image.</summary>
        internal static Texture2D Decode(byte[] bytes)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height) { pixels = image.Data };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }
}
