// Stand-in for the Unity engine's object model (not the engine): objects, components and the
// hierarchy, with only the members the game's scripts call and what a host needs to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>
        /// Destruction happens during the call in this stub: the objects are flagged and the
        /// hierarchy is detached at once. Unity instead destroys at the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
                Host.scene.Remove(go);
                foreach (GameObject each in go.transform.allGameObjects())
                {
                    each.destroyed = true;
                    foreach (Component c in each.components) c.destroyed = true;
                }
            }
            else
            {
                Component c = (Component)o;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static void DestroyObject(Object o)
        {
            Destroy(o);
        }

        /// <summary>A deep copy of a hierarchy; fields that point inside it are pointed at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // The copies keep the originals' names in this stub, unlike Unity, which appends
            // "(Clone)" to the new root's name.
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            foreach (GameObject go in source.transform.allGameObjects())
            {
                GameObject copy = (GameObject)go.MemberwiseClone();
                copy.components = new List<Component>();
                copies[go] = copy;
                foreach (Component c in go.components)
                {
                    Component cc = (Component)c.MemberwiseClone();
                    copies[c] = cc;
                    copy.components.Add(cc);
                }
            }
            foreach (Object copy in copies.Values.ToList())
            {
                for (Type t = copy.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(copy);
                        if (value is Object && copies.ContainsKey((Object)value))
                            f.SetValue(copy, copies[(Object)value]);
                        else if (f.FieldType == typeof(List<Transform>))
                            f.SetValue(copy, ((List<Transform>)value).Select(c => (Transform)copies[c]).ToList());
                    }
                }
            }
            GameObject root = (GameObject)copies[source];
            Host.scene.Add(root);
            root.transform.parentTransform = null;
            return (T)copies[original];
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private Transform transformComponent;
        private bool active = true;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transformComponent = types.Contains(typeof(RectTransform)) ? AddComponent<RectTransform>() : AddComponent<Transform>();
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
            Host.scene.Add(this);
        }

        public Transform transform { get { return transformComponent; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null ? Host.scene.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts when its active state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return transform.allGameObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>The first component whose type has that name.</summary>
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method of that name, taking the value if one is given, on every script of the object.</summary>
        public void SendMessage(string methodName, params object[] value)
        {
            foreach (Component c in components.ToList())
                Host.invoke(c, methodName, value);
        }

        /// <summary>An active object whose hierarchy path ends with the path.</summary>
        public static GameObject Find(string path)
        {
            foreach (GameObject root in Host.scene.ToList())
                foreach (GameObject go in root.transform.allGameObjects())
                {
                    string full = go.transform.path();
                    if (go.activeInHierarchy && (full == path || full.EndsWith("/" + path)))
                        return go;
                }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        /// <summary>
        /// Read-only in this stub, whereas Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.startCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.scene.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.destroyed) Host.scene.Add(gameObject);
        }

        public Vector3 position
        {
            // World position is just the sum of local positions up the parent chain, ignoring the
            // parents' scale and rotation, which Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Always world up in this stub; in Unity it follows the transform's rotation.
        /// </summary>
        public Vector3 up { get { return Vector3.up; } }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            // relativeTo is ignored in this stub; Unity moves along the transform's own axes for
            // Space.Self.
            position = position + translation;
        }

        /// <summary>A descendant by a relative path, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        internal string path()
        {
            return parentTransform == null ? name : parentTransform.path() + "/" + name;
        }

        internal IEnumerable<GameObject> allGameObjects()
        {
            yield return gameObject;
            foreach (Transform child in children.ToList())
                foreach (GameObject go in child.allGameObjects())
                    yield return go;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchoredPosition;
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
