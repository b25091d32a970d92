// Stand-in for Unity's Object.Instantiate: copies a GameObject with its children and components,
// deep-copies arrays, lists and [Serializable] class fields, and points references that lead inside
// the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                return (T)(Object)CopyScriptable((ScriptableObject)(Object)original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Transform> transforms = source.transform.SelfAndDescendants().ToList();
            foreach (Transform t in transforms)
            {
                GameObject copy = new GameObject(t.gameObject.myName) { activeSelf = t.gameObject.activeSelf, tag = t.gameObject.tag };
                copy.components.Clear();
                map[t.gameObject] = copy;
                foreach (Component c in t.gameObject.components.Where(c => !c.destroyed))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            GameObject root = (GameObject)map[source];
            root.myName = source.myName + "(Clone)";
            root.transform.SetParentQuiet(null);
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            if (root.activeInHierarchy)
            {
                PlayerLoop.Awaken(root);
            }
            return (T)map[original];
        }

        private static ScriptableObject CopyScriptable(ScriptableObject original)
        {
            ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.myName = original.myName + "(Clone)";
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type is not null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized)
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Delegate d)
            {
                object target = d.Target is null ? null : CopyValue(d.Target, map);
                return target is null ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            Type type = value.GetType();
            if ((type.Attributes & TypeAttributes.Serializable) != 0 || type.IsDefined(typeof(CompilerGeneratedAttribute)) || type.Namespace == "UnityEngine.Events")
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
