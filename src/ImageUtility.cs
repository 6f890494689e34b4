using System.IO;

using UnityEngine;

/// <summary>
/// The local cache of downloaded pictures, one file per image name, under persistentDataPath.
/// </summary>
public static class ImageUtility
{
    const string localImageDirectory = "image_cache";

    static string ImageDirectory()
    {
        return Path.Combine(Application.persistentDataPath, localImageDirectory);
    }

    public static void CreateLocalImageDirectory()
    {
        Directory.CreateDirectory(ImageDirectory());
    }

    /// <summary>
    /// The cached file's path, or an empty string when the image is not cached.
    /// </summary>
    public static string GetStoredImagePath(string imageName)
    {
        string path = Path.Combine(ImageDirectory(), imageName);
        if (File.Exists(path))
        {
            return path;
        }
        return string.Empty;
    }

    public static void SaveImageToLocal(string imageName, byte[] bytes)
    {
        File.WriteAllBytes(Path.Combine(ImageDirectory(), imageName), bytes);
    }

    /// <summary>
    /// A texture of its own holding the sprite's pixels, e.g. to encode it as a JPG.
    /// </summary>
    public static Texture2D GetTextureFromSprite(Sprite sprite)
    {
        Rect rect = sprite.rect;
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        texture.SetPixels(sprite.texture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height));
        texture.Apply();
        return texture;
    }
}
