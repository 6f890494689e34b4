// Stand-in for the Unity engine's assets (Texture, Texture2D, Sprite, Material, Font, AudioClip,
// TextAsset) and Resources. Art and sound are blank placeholders named after their path; text
// assets are read from the Resources folder copied next to this assembly (src/Resources).
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] encoded;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        /// <summary>A texture of the downloaded image bytes; a PNG's size is read from its header.</summary>
        internal static Texture2D FromBytes(byte[] data)
        {
            Texture2D texture = new Texture2D(8, 8);
            texture.encoded = data;
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                texture.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                texture.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return texture;
        }

        Color[] pixels;

        /// <summary>The pixels set on this texture; a loaded image's pixels read as blank.</summary>
        public Color[] GetPixels()
        {
            return GetPixels(0, 0, width, height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[Math.Max(blockWidth * blockHeight, 0)];
            if (pixels != null)
            {
                for (int row = 0; row < blockHeight; row++)
                {
                    Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
                }
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            pixels = colors;
        }

        public void Apply()
        {
        }

        /// <summary>The image's bytes as they were loaded, or blank pixels for a made texture.</summary>
        public byte[] EncodeToJPG()
        {
            return encoded ?? new byte[Math.Max(width * height * 3, 0)];
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            if ((object)source != null)
            {
                name = source.name;
                mainTexture = source.mainTexture;
            }
        }

        public Texture mainTexture { get; set; }

        public void SetTextureOffset(string name, Vector2 value)
        {
        }

        public void SetTextureScale(string name, Vector2 value)
        {
        }
    }

    public class Font : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public sealed class Resources
    {
        /// <summary>Text from Resources/&lt;path&gt;.* beside this assembly; other assets are blank placeholders.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(TextAsset))
            {
                string folder = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    {
                        return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    }
                }
                return null;
            }
            if (type == typeof(GameObject))
            {
                GameObject prefab = new GameObject(Path.GetFileName(path));
                EngineLoop.Unregister(prefab);
                prefab.standsForPrefab = true;
                return (T)(Object)prefab;
            }
            T asset = (T)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        /// <summary>The sub-assets of a sprite sheet: none, as its art is a blank placeholder.</summary>
        public static Object[] LoadAll(string path)
        {
            return new Object[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
