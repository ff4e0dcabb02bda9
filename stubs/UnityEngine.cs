// Stand-in for the Unity engine (UnityEngine), which is not on this machine: only the types and
// members that the game's code calls, with the engine's own bookkeeping that the code relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity copies the original's object with its children and remaps only references inside
        /// them. This stub instead copies any object a public field points to, and it ignores
        /// position and rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            // As Unity does, the copy gets its own copy of each object that the original refers to,
            // each copied once, so parts that two fields share stay shared in the copy.
            var copies = new Dictionary<GameObject, GameObject>();
            GameObject copy = original.gameObject.Copy(copies);
            foreach (Component component in copy.components)
            {
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(component);
                    if (value is GameObject part)
                    {
                        field.SetValue(component, part.Copy(copies));
                    }
                    else if (value is Component partComponent)
                    {
                        field.SetValue(component, partComponent.gameObject.Copy(copies).components[partComponent.gameObject.components.IndexOf(partComponent)]);
                    }
                }
            }

            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";

        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; here every object gets a
            // RectTransform.
            AddComponent<RectTransform>();
        }

        public bool activeSelf { get; private set; } = true;

        public RectTransform transform => GetComponent<RectTransform>();

        /// <summary>
        /// Unity runs Awake when a component is added to an active object. This stub calls nothing,
        /// so Awake must be sent by hand.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.Find(component => component is T) as T;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also runs OnEnable or OnDisable.
            activeSelf = value;
        }

        // Calls the named method, public or private, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                method?.Invoke(component, value == null ? null : new[] { value });
            }
        }

        internal GameObject Copy(Dictionary<GameObject, GameObject> copies)
        {
            if (!copies.TryGetValue(this, out GameObject copy))
            {
                copy = (GameObject)MemberwiseClone();
                copies[this] = copy;
                copy.components = components.ConvertAll(component => component.CopyTo(copy));
            }

            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public RectTransform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the coroutine through at once: nothing waits on this machine.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    // No hierarchy is kept: nothing here reads a parent.
    public class Transform : Component
    {
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 anchoredPosition;

        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }

    public struct Vector2
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1f, 0f);

        public static Vector2 up => new Vector2(0f, 1f);

        public static Vector2 down => new Vector2(0f, -1f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);

        public static Vector2 operator *(Vector2 a, float d) => d * a;
    }

    public struct Vector3
    {
        public static Vector3 zero => default;
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r;

        public float g;

        public float b;

        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values last until the process ends, while Unity saves them on
        /// the device.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public class Animator : Component
    {
        /// <summary>
        /// Does nothing here; Unity sets the animator's trigger parameter.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public class Collider2D : Component
    {
    }

    public enum SystemLanguage
    {
        English,
        French,
        Vietnamese
    }

    // The host sets these as the phone reports them.
    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public static class Screen
    {
        public static int width = 1080;

        public static int height = 1920;
    }

    public class AudioClip : Object
    {
    }

    // There is no sound device here: a clip plays nothing.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // Reads Resources/PATH.txt shipped beside the build; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }
}
