// Stand-in for UnityEngine, the engine the game runs on: only the members that the plug-in, the
// game stand-in and the example call. It is no engine and renders nothing: objects, components and
// transforms are plain objects, and an asset bundle is plain text, one GameObject path a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>As in the engine, an object tests true when it exists.</summary>
        public static implicit operator bool(Object exists) => exists is not null;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        /// <summary>Adds the component and runs its Awake when it has one, as the engine does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>This object's components of type T and its children's, inactive ones included.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        private Transform parent;

        /// <summary>The direct child with that name, or null.</summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>Rotates z degrees about Z, then x about X, then y about Y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = Math.PI / 360.0;
            float sx = (float)Math.Sin(x * h), cx = (float)Math.Cos(x * h);
            float sy = (float)Math.Sin(y * h), cy = (float)Math.Cos(y * h);
            float sz = (float)Math.Sin(z * h), cz = (float)Math.Cos(z * h);
            return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public record struct Rect(float x, float y, float width, float height);

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        /// <summary>Decodes nothing: takes the size from the PNG header, false when it is no PNG.</summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            tex.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            tex.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public static class Resources
    {
        /// <summary>A placeholder asset named after its path.</summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class Random
    {
        public static float value => System.Random.Shared.NextSingle();
    }

    /// <summary>
    /// The stand-in bundle format: each line a GameObject path. A top-level name is a prefab, and
    /// the last part of a longer path is a child that carries a Renderer with a blank Material.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly List<GameObject> prefabs = new List<GameObject>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle();
            using var reader = new StreamReader(stream, leaveOpen: true);
            for (string line; (line = reader.ReadLine()) != null;)
            {
                var parts = line.Trim().Split('/', StringSplitOptions.RemoveEmptyEntries);
                Transform parent = null;
                for (int i = 0; i < parts.Length; i++)
                {
                    var node = parent == null ? bundle.prefabs.FirstOrDefault(p => p.name == parts[i])?.transform : parent.Find(parts[i]);
                    if (node == null)
                    {
                        var created = new GameObject(parts[i]);
                        if (parent == null) bundle.prefabs.Add(created);
                        else created.transform.SetParent(parent, false);
                        if (i > 0 && i == parts.Length - 1) created.AddComponent<Renderer>().sharedMaterial = new Material();
                        node = created.transform;
                    }
                    parent = node;
                }
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => prefabs.FirstOrDefault(p => p.name == name) as T;

        public T[] LoadAllAssets<T>() where T : Object => prefabs.OfType<T>().ToArray();

        public void Unload(bool unloadAllLoadedObjects) => prefabs.Clear();
    }
}
