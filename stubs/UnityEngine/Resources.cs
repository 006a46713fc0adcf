// Stand-in for UnityEngine.Resources: data files from src/Resources (copied beside the program) as TextAsset;
// objects the host registers under a path; any other missing asset is a blank placeholder; no path, no asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                var s = System.Text.Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        /// <summary>The host puts a scene's prefabs and assets here, under their Resources path.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;
        internal static void ClearCache() { cache.Clear(); registered.Clear(); }

        /// <summary>Every object of the scene, active or not, and their components.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Engine.AllObjects(true).SelectMany(go => go.GetComponents<Component>().Prepend<Object>(go)).OfType<T>().ToArray();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (registered.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            if (cache.TryGetValue((path, type), out var cached)) return cached;
            Object result = null;
            var file = FindFile(path);
            // With no file, a GameObject or other constructible type still comes back as a blank
            // object named after the path, while Unity returns null for a missing asset.
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                result = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            else if (file == null && type == typeof(GameObject))
                result = Engine.MakeAsset(new GameObject(Path.GetFileName(path)));
            else if (file == null && type != typeof(Object) && type != typeof(TextAsset) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                result = (Object)Activator.CreateInstance(type);
                result.name = Path.GetFileName(path);
            }
            if (result != null) cache[(path, type)] = result;
            return result;
        }

        static string FindFile(string path)
        {
            var full = Path.Combine(Engine.ResourcesRoot, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) return f;
            return null;
        }
    }
}
