// Stand-in for the game engine's UnityEngine namespace, so that src/ builds and runs here. It is no
// engine: no rendering, no sound, no frame loop. It holds only the members that src/ and the start
// call, written from how they use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        /// <summary>
        /// Only this bool conversion treats a destroyed object as gone; obj == null stays false for
        /// it here, whereas Unity's overloaded equality also reports a destroyed object as null.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Copies the whole GameObject tree of the original with every component and its field values;
        /// fields that point into the tree point at the copies, and each Button gets an empty onClick.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, which copies only serialized fields and names the copy with a (Clone)
            // suffix, every field, private ones included, is cloned memberwise and each copy keeps
            // its original's name.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            source.CopyTree(copies, null);
            foreach (Component copy in copies.Values.OfType<Component>())
            {
                for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = field.GetValue(copy) as Object;
                        if (value != null && copies.ContainsKey(value))
                        {
                            field.SetValue(copy, copies[value]);
                        }
                    }
                }
                if (copy is UI.Button)
                {
                    ((UI.Button)copy).onClick = new UI.Button.ButtonClickedEvent();
                }
            }
            return (T)copies[original];
        }

        /// <summary>
        /// Takes effect at once and marks only this object, so its components and children stay
        /// truthy, whereas Unity destroys them with the GameObject at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject)
            {
                ((GameObject)obj).transform.SetParent(null);
            }
        }
    }

    public sealed class GameObject : Object
    {
        List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Public List fields start as empty lists, as the engine's serializer leaves them. A Transform
        /// added becomes this object's transform, taking the old one's place.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            Transform newTransform = component as Transform;
            if (newTransform != null)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                    newTransform.SetParent(transform.parent);
                    foreach (Transform child in transform.children.ToArray())
                    {
                        child.SetParent(newTransform);
                    }
                    transform.SetParent(null);
                }
                transform = newTransform;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips inactive
        /// objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the named method, private or not, on each MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // A method found on no behaviour is silently skipped, whereas Unity's default options
            // log an error when there is no receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(behaviour, null);
                }
            }
        }

        internal void CopyTree(Dictionary<Object, Object> copies, Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.components.Clear();
            copies[this] = copy;
            foreach (Component component in components)
            {
                Component made = component.Copy(copy);
                copies[component] = made;
                copy.components.Add(made);
            }
            copy.activeSelf = activeSelf;
            copy.transform = (Transform)copies[transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(copies, copy.transform);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// localPosition is kept as is, whereas Unity's SetParent by default keeps the world
        /// position and changes the local one.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public static Vector2 one
        {
            get { return new Vector2(1, 1); }
        }

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Reads #RRGGBB or #RRGGBBAA.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            // Only #RRGGBB and #RRGGBBAA are read, while Unity also takes #RGB, #RGBA and colour
            // names; an empty string throws here from Substring, where Unity returns false.
            string hex = htmlString.Substring(1);
            uint rgba;
            if (!htmlString.StartsWith("#") || (hex.Length != 6 && hex.Length != 8)
                || !uint.TryParse(hex.Length == 6 ? hex + "FF" : hex, NumberStyles.HexNumber, null, out rgba))
            {
                return false;
            }
            color = new Color((rgba >> 24) / 255f, (rgba >> 16 & 255) / 255f, (rgba >> 8 & 255) / 255f, (rgba & 255) / 255f);
            return true;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// Keeps its pixels row by row from the bottom, as the engine counts them.
    /// </summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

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

        /// <summary>
        /// Nothing to upload with no graphics device.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect textureRect;

        /// <summary>
        /// The pivot is ignored here; Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.textureRect = rect;
            return sprite;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Key-value store kept in PlayerPrefs.txt beside the running program, so it survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    prefs[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return prefs;
        }

        public static string GetString(string key)
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// Every set rewrites PlayerPrefs.txt at once, whereas Unity writes to disk on Save or on
        /// quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(pref => pref.Key + "=" + pref.Value));
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void DeleteAll()
        {
            File.Delete(FilePath);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * generator.Next(int.MaxValue) / (int.MaxValue - 1f);
        }

        /// <summary>
        /// Upper end excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Input
    {
        /// <summary>
        /// No touch screen here.
        /// </summary>
        public static int touchCount
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// No sound device: Play only marks the source as playing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Stays true after Play, whereas Unity clears it when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
