// Stand-in for the engine's Object (UnityEngine): names, destroyed-is-null comparison, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dying, destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            if (go.transform.parent is not null) Debug.Log("DontDestroyOnLoad only works for root GameObjects: " + go.name);
            else go.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => Found(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Found(type).ToList();
            var result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        /// <summary>
        /// Only components are searched, so asking for the GameObject type finds nothing here,
        /// whereas Unity's FindObjectOfType(typeof(GameObject)) returns active GameObjects.
        /// </summary>
        static IEnumerable<Component> Found(Type type) =>
            Engine.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType);

        /// <summary>Copies the GameObject hierarchy of <paramref name="original"/> (a root copy, at the same world position)
        /// with its components; references into the copied hierarchy point at the copies. Fields the engine would not
        /// serialize (delegates, dictionaries, multi-dimensional arrays, ...) keep the values the constructor gave them.</summary>
        public static Object Instantiate(Object original)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(src, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && c is not Transform) CopyFields(c, pair.Value, map);
            copy.name = src.name + "(Clone)";
            // Rotation is not carried over because this Transform has none; Unity gives the copy
            // the original's rotation as well.
            copy.transform.localPosition = src.transform.position;
            Engine.Refresh(Engine.Tree(copy));
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            if (parent is not null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (var c in src.components.Where(c => c is not Transform))
            {
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = g;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var t in src.transform.children) CloneTree(t.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
            // Every instance field is copied, private ones included, whereas Unity's Instantiate
            // copies only serialized fields (public or marked [SerializeField]) and leaves the
            // others as the constructor set them.
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (CloneValue(f.GetValue(src), map, out var v)) f.SetValue(dst, v);
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static bool CloneValue(object v, Dictionary<object, object> map, out object result)
        {
            if (v is not null && map.TryGetValue(v, out result)) return true;
            result = v;
            if (v is null || v is string || v is Object || v.GetType().IsValueType) return true;
            var t = v.GetType();
            if (v is Array a && a.Rank == 1)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = result = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, out var e) ? e : a.GetValue(i), i);
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = result = n;
                foreach (var x in (IList)v) n.Add(CloneValue(x, map, out var e) ? e : x);
                return true;
            }
            if (v is not Delegate && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                map[v] = result = memberwiseClone.Invoke(v, null);
                CopyFields(v, result, map);
                return true;
            }
            return false;
        }
    }
}
