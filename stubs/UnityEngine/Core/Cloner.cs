// Stand-in for the Unity engine: Instantiate as a deep copy of a hierarchy, and which fields the engine serializes (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_User = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_Engine = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly HashSet<Type> s_Stop = new HashSet<Type>
        {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Transform), typeof(ScriptableObject), typeof(GameObject)
        };

        // Stand-in types (this assembly and the plug-in stand-ins) keep all their fields on a copy, as the engine's own
        // serialization of its native objects does; script types follow the engine's rules for scripts.
        internal static bool IsStandIn(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return n == "UnityEngine" || n == "Plugins";
        }

        // Fields the engine serializes for a script type: public or [SerializeField], not static, readonly, const or [NonSerialized].
        internal static FieldInfo[] User(Type type)
        {
            if (s_User.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && !s_Stop.Contains(t); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_User[type] = fields;
            return fields;
        }

        // All instance fields of a type below the engine's base classes (used for stand-in types).
        internal static FieldInfo[] Engine(Type type)
        {
            if (s_Engine.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !s_Stop.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Engine[type] = fields;
            return fields;
        }

        internal static FieldInfo[] For(Type type) => IsStandIn(type) ? Engine(type) : User(type);

        internal static bool IsSystemType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft.", StringComparison.Ordinal);
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSerializableType(e);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition) return false;
            if (IsSystemType(t)) return false;
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false);
        }
    }

    internal static class Cloner
    {
        // Makes an object the way the engine does: fields at their initial values, the parameterless constructor run.
        internal static object Construct(Type type, GameObject owner = null)
        {
            object o = RuntimeHelpers.GetUninitializedObject(type);
            if (owner != null) ((Component)o).m_GameObject = owner;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    ctor.Invoke(o, null);
                }
                catch (TargetInvocationException e)
                {
                    Lifecycle.Rethrow(e.InnerException ?? e);
                }
            }
            else if (o is Object obj)
            {
                obj.InitUninitialized();
            }
            return o;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return CloneHierarchy(go, parent, worldSpace, position, rotation, out _);
                case Component c:
                    CloneHierarchy(c.gameObject, parent, worldSpace, position, rotation, out Dictionary<object, object> map);
                    return (Object)map[c];
                default:
                    return CloneAsset(original);
            }
        }

        static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            var copy = (Object)Construct(type);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) Lifecycle.AwakeScriptable(so);
            return copy;
        }

        static GameObject CloneHierarchy(GameObject src, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation,
            out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            int scene = parent != null ? parent.gameObject.m_SceneHandle : SceneManager.ActiveHandle;
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Shadow(src, scene, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);

            Transform st = src.transform, rt = root.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent == null || worldSpace)
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            if (root.IsInScene && root.activeInHierarchy) Lifecycle.Activate(root);
            return root;
        }

        static GameObject Shadow(GameObject src, int scene, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, scene, src.transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            pairs.Add(new KeyValuePair<Component, Component>(st, t));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Construct(c.GetType(), go);
                copy.m_Enabled = c.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed || child.gameObject.m_Destroyed) continue;
                GameObject cc = Shadow(child.gameObject, scene, map, pairs);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
            }
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            bool standIn = SerializedFields.IsStandIn(src.GetType());
            foreach (FieldInfo f in SerializedFields.For(src.GetType()))
            {
                object value = f.GetValue(src);
                if (TryCopy(value, f.FieldType, map, depth, standIn, out object copy)) f.SetValue(dst, copy);
            }
        }

        static bool TryCopy(object value, Type declared, Dictionary<object, object> map, int depth, bool standIn, out object copy)
        {
            copy = null;
            // A null value stays null on the copy in this stub; in Unity, whose Instantiate clones
            // through its serializer, a null field of a custom serializable class that is not a
            // UnityEngine.Object comes back on the clone as a new default instance.
            if (value == null) return true;
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out object mapped) ? mapped : o;
                return true;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
            {
                copy = value;
                return true;
            }
            if (value is UnityEventBase ev)
            {
                var evCopy = (UnityEventBase)Construct(t);
                foreach (var call in ev.m_Persistent)
                    evCopy.m_Persistent.Add(new KeyValuePair<Object, MethodInfo>(map.TryGetValue(call.Key, out object to) ? (Object)to : call.Key, call.Value));
                copy = evCopy;
                return true;
            }
            if (value is Delegate) return false;
            if (depth > 10) return true;
            if (t.IsArray)
            {
                var arr = (Array)value;
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (TryCopy(arr.GetValue(i), et, map, depth + 1, standIn, out object e)) a.SetValue(e, i);
                copy = a;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                    list.Add(TryCopy(item, et, map, depth + 1, standIn, out object e) ? e : null);
                copy = list;
                return true;
            }
            if (SerializedFields.IsSystemType(t))
            {
                if (t.IsValueType)
                {
                    copy = value;
                    return true;
                }
                return false;
            }
            if (!standIn && !SerializedFields.IsStandIn(t) && !t.IsSerializable) return false;
            if (t.IsValueType && SerializedFields.IsStandIn(t))
            {
                copy = value;
                return true;
            }
            if (t.IsValueType)
            {
                // value is already a boxed copy of the source's struct: copy its fields in place.
                CopyFields(value, value, map, depth + 1);
                copy = value;
                return true;
            }
            object c = Construct(t);
            CopyFields(value, c, map, depth + 1);
            copy = c;
            return true;
        }
    }
}
