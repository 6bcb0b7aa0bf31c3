// Stand-in for Unity's Resources: a prefab path gives back what the Player or a test put there; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Puts an asset at a path, as the project's Resources folder would hold it.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }

        /// <summary>A new prefab at a path: an object outside the scene that only Instantiate brings in.</summary>
        public static GameObject NewPrefab(string path)
        {
            var go = PlayerLoop.NewAsset(path.Substring(path.LastIndexOf('/') + 1));
            Add(path, go);
            return go;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            Object found;
            if (assets.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
            if (type == typeof(Object)) type = typeof(Texture2D); // the code loads only art untyped
            if (type == typeof(GameObject) || type.IsAbstract) return null;
            var art = Placeholder(type);
            art.name = path;
            return art;
        }

        static Object Placeholder(Type type)
        {
            var empty = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (empty != null) return (Object)empty.Invoke(null);
            var sized = type.GetConstructor(new[] { typeof(int), typeof(int) });
            if (sized != null) return (Object)sized.Invoke(new object[] { 2, 2 });
            return (Object)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }

        public static void UnloadAsset(Object asset) { }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = PlayerLoop.AllObjects().Where(type.IsInstanceOfType).Cast<Object>()
                .Concat(PlayerLoop.AllObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType)).ToArray();
            var typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }
}
