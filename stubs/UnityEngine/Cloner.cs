// Stand-in for Object.Instantiate: deep copy of a GameObject tree, of the fields Unity serializes, whose references into the tree point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Pose? pose)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, src.GetType(), map);
            clone.name = srcGo.name + "(Clone)";

            Transform ct = clone.transform, st = srcGo.transform;
            if (parent != null)
            {
                ct.parentTransform = parent;
                parent.children.Add(ct);
            }
            else clone.sceneData = Engine.loadingScene ?? Engine.activeScene;
            if (pose.HasValue) { ct.position = pose.Value.position; ct.rotation = pose.Value.rotation; }
            else if (parent == null || worldPositionStays) { ct.position = st.position; ct.rotation = st.rotation; }
            Engine.Refresh(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.activeSelfFlag = src.activeSelfFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            Engine.objects.Add(go);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.gameObject.isDestroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f)) f.SetValue(dst, Map(f.GetValue(src), map));
        }

        /// <summary>What Unity serializes: public fields not marked [NonSerialized], others marked [SerializeField]; not readonly ones.</summary>
        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && (f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false));
        }

        static bool IsFramework(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || asm.StartsWith("System") || asm.StartsWith("Microsoft");
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object uo) return map.TryGetValue(uo, out object c) ? c : uo;
            Type type = value.GetType();
            // Structs come back unchanged here, so a Unity object in the copied tree that is
            // referenced from inside a serialized struct field still points at the original; Unity
            // remaps such references to the copy like any other.
            if (type.IsValueType || value is string || value is Type) return value;
            if (map.TryGetValue(value, out object done)) return done;
            // Delegate fields are copied here, with each target in the tree rebound to its copy;
            // Unity does not serialize delegates, so in its clone such a field keeps whatever the
            // constructor set.
            if (value is Delegate d) return MapDelegate(d, map);
            if (value is Array a)
            {
                // Multidimensional arrays get a shallow clone here; Unity does not serialize them,
                // so its copy keeps the value the constructor gave.
                if (a.Rank != 1) return a.Clone();
                Array na = Array.CreateInstance(type.GetElementType(), a.Length);
                map[value] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[value] = nl;
                foreach (object o in (IList)value) nl.Add(Map(o, map));
                return nl;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !IsFramework(type))
            {
                if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var nd = (IDictionary)Activator.CreateInstance(type);
                    map[value] = nd;
                    foreach (DictionaryEntry e in dict) nd[Map(e.Key, map)] = Map(e.Value, map);
                    return nd;
                }
                // Constructed as Unity does (its field initializers run), then its serialized fields copied.
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                        if (Serialized(f)) f.SetValue(copy, Map(f.GetValue(value), map));
                return copy;
            }
            // Any other object, such as a framework collection or an instance of a class without
            // [Serializable], is shared by reference between original and copy here; Unity leaves
            // such fields at what the clone's constructor set.
            return value;
        }

        static Delegate MapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            bool changed = false;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                if (part.Target != null && !(part.Target is Delegate))
                {
                    object target = Map(part.Target, map);
                    if (!ReferenceEquals(target, part.Target))
                    {
                        p = Delegate.CreateDelegate(part.GetType(), target, part.Method, false) ?? part;
                        changed |= p != part;
                    }
                }
                result = Delegate.Combine(result, p);
            }
            return changed ? result : d;
        }
    }
}
