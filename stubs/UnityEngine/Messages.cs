// Stand-in for Unity's script messaging: finds a message method by name (any access, most-derived first) and calls it, logging what it throws.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        internal static MethodInfo Find(Type type, string name, bool allowOneParameter)
        {
            var key = (type, name, allowOneParameter);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && !IsEngineBase(t) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) { found = m; break; }
                    if (n == 1 && allowOneParameter && found == null) found = m;
                }
            }
            cache[key] = found;
            return found;
        }

        // Sends a lifecycle message (no parameter) to one behaviour; returns what it returns (a coroutine Start's enumerator).
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, false);
            return m != null ? Invoke(mb, m, null) : null;
        }

        internal static object Invoke(Object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
            catch (ArgumentException e) { Debug.LogException(e, target); }
            return null;
        }

        // SendMessage to every script on go; true when some script has the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            // Unlike Unity's SendMessage, which by default logs an error when no script has the
            // method, this stub logs nothing; the caller must check the returned bool.
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.isDestroyed) continue;
                MethodInfo m = Find(c.GetType(), name, true);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
                }
                Invoke(c, m, args);
            }
            return received;
        }
    }
}
