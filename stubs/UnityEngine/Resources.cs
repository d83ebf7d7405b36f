// Stand-in for the engine's UnityEngine.Resources: loads the files under "Resources" beside the running assembly (text, bytes, images); a missing prefab is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly string[] images = { ".png", ".jpg", ".jpeg" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object o)) return o;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            // A prefab the data lacks is missing art: a blank placeholder asset stands in for it.
            if (file == null) return loaded[(path, type)] = type == typeof(GameObject) || type == typeof(Object) ? Host.MakeBlank(Host.MakeAsset(new GameObject(Path.GetFileName(path)))) : null;
            byte[] data = File.ReadAllBytes(file);
            bool image = images.Contains(Path.GetExtension(file).ToLowerInvariant());
            if (image && (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite) || type == typeof(Object)))
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(data);
                o = type == typeof(Sprite) ? new Sprite { texture = t } : t;
            }
            else if (!image && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(data);
            if (o != null) o.name = Path.GetFileName(path);
            return loaded[(path, type)] = o;
        }

        /// <summary>Every live object of a type, inactive and outside the scene too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
            => Host.objects.Where(g => g).SelectMany(g => g.comps.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        public static void UnloadUnusedAssets() { }
        internal static void Reset() => loaded.Clear();
    }
}
