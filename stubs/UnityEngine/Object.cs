// Stand-in for Unity's Object, GameObject, Component, Transform, Behaviour, MonoBehaviour and
// ScriptableObject: the members the game's scripts call, behaving as Unity does where a job needs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string myName = "";
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject is not null ? c.gameObject.myName : myName; }
            set { if (this is Component c && c.gameObject is not null) c.gameObject.myName = value; else myName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null)
            {
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<T>().Where(c => !c.destroyed).ToArray();
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal bool keptOnLoad;
        internal List<Component> components = new List<Component>();
        public bool activeSelf = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            myName = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            PlayerLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            if (!value && activeInHierarchy)
            {
                activeSelf = false;
                PlayerLoop.StopCoroutinesUnder(this);
            }
            activeSelf = value;
            if (value)
            {
                PlayerLoop.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                PlayerLoop.Awaken(this);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private Transform myParent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return myParent is null ? localPosition : myParent.position + localPosition; }
            set { localPosition = myParent is null ? value : value - myParent.position; }
        }

        public Transform parent
        {
            get { return myParent; }
        }

        public Transform root
        {
            get { return myParent is null ? this : myParent.root; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            myParent?.children.Remove(this);
            myParent = newParent;
            myParent?.children.Add(this);
            position = world;
            if (wasActive && !gameObject.activeInHierarchy)
            {
                PlayerLoop.StopCoroutinesUnder(gameObject);
            }
            else if (!wasActive && gameObject.activeInHierarchy)
            {
                PlayerLoop.Awaken(gameObject);
            }
        }

        internal void SetParentQuiet(Transform newParent)
        {
            myParent = newParent;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
            {
                foreach (Transform t in child.SelfAndDescendants())
                {
                    yield return t;
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double waitUntil;
        internal int waitFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is not null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.myName = type.Name;
            return so;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
