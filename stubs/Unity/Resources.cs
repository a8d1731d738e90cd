// Stand-in for the Unity engine: Resources loads image files from a folder as Texture2D or Sprite assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // Host hook: the folder that stands for the game's Resources.
        public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindImage(Path.Combine(root, path));
            return file == null ? null : Asset(file, systemTypeInstance);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var found = new List<Object>();
            var full = Path.Combine(root, path);
            if (Directory.Exists(full))
            {
                var files = Directory.GetFiles(full, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    if (!IsImage(file)) continue;
                    var asset = Asset(file, systemTypeInstance);
                    if (asset != null) found.Add(asset);
                }
            }
            else
            {
                var file = FindImage(full);
                var asset = file == null ? null : Asset(file, systemTypeInstance);
                if (asset != null) found.Add(asset);
            }
            return found.ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        }

        /// <summary>
        /// This returns a new operation and never empties the cache, so loaded assets stay for the
        /// life of the process. Unity unloads assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static bool IsImage(string file)
        {
            return Array.IndexOf(imageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
        }

        static string FindImage(string pathWithoutExtension)
        {
            foreach (var extension in imageExtensions)
            {
                if (File.Exists(pathWithoutExtension + extension)) return pathWithoutExtension + extension;
            }
            return null;
        }

        static Object Asset(string file, Type type)
        {
            if (type == typeof(Sprite))
            {
                var key = "sprite:" + file;
                if (!cache.TryGetValue(key, out var sprite))
                {
                    var texture = Texture(file);
                    sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    cache[key] = sprite;
                }
                return sprite;
            }
            return type.IsAssignableFrom(typeof(Texture2D)) ? Texture(file) : null;
        }

        static Texture2D Texture(string file)
        {
            var key = "texture:" + file;
            if (cache.TryGetValue(key, out var cached)) return (Texture2D)cached;
            // The size is read only from a PNG header, so a JPEG file becomes a 1×1 texture here.
            // In Unity it would have the image's own size.
            var (width, height) = Png.Size(File.ReadAllBytes(file));
            var texture = new Texture2D(Math.Max(1, width), Math.Max(1, height)) { name = Path.GetFileNameWithoutExtension(file), sourceFile = file };
            cache[key] = texture;
            return texture;
        }
    }
}
