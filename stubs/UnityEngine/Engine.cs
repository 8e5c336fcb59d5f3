// Stand-in for the engine's player loop internals (UnityEngine): objects, lifecycle calls, coroutines, invokes, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int frame;
            public float until;
            public WWW www;
            public bool done;
        }

        internal sealed class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<Action> posts = new List<Action>();
        internal static string pendingLevel;
        internal static int building, frame;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name and parameter count, of any visibility.</summary>
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            return m is null ? null : Invoke(target, m, args);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Try(Action action)
        {
            try { action?.Invoke(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            EngineHost.Exceptions.Add(e);
            Console.Out.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message);
            var line = e.StackTrace?.Split('\n')[0].Trim();
            if (!string.IsNullOrEmpty(line)) Console.Out.WriteLine("  " + line);
        }

        internal static List<GameObject> Tree(GameObject g, List<GameObject> into = null)
        {
            into ??= new List<GameObject>();
            into.Add(g);
            foreach (var c in g.transform.children) Tree(c.gameObject, into);
            return into;
        }

        /// <summary>After an activation change: Awake on the not yet awoken components of active objects, then
        /// OnEnable/OnDisable where needed; coroutines of inactive objects stop. Nothing while a scene is built.</summary>
        internal static void Refresh(List<GameObject> list)
        {
            if (building > 0) return;
            foreach (var g in list)
                foreach (var c in g.components.ToArray())
                    if (!c.awoken && !g.dying && g.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
            foreach (var g in list)
            {
                foreach (var c in g.components.ToArray()) (c as Behaviour)?.Sync();
                if (!g.activeInHierarchy) StopRoutines(r => ReferenceEquals(r.owner.go, g));
            }
        }

        internal static List<Behaviour> Behaviours() =>
            objects.ToArray().SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var g in objects.ToArray())
                foreach (var c in g.components.ToArray())
                    if (!c.dying) Call(c, name, args);
        }

        /// <summary>Destroys now: OnDisable, then OnDestroy, then removal from the scene and from the parent.</summary>
        internal static void Kill(Object o)
        {
            if (o.dying) return;
            // Destroying a Transform here destroys its whole GameObject, while Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (o is Transform t) o = t.gameObject;
            if (o is Component c)
            {
                Drop(c);
                c.go.components.Remove(c);
                return;
            }
            var g = (GameObject)o;
            var tree = Tree(g);
            foreach (var x in tree) x.dying = true;
            foreach (var x in tree)
                foreach (var k in x.components.ToArray()) (k as Behaviour)?.Sync();
            foreach (var x in tree)
            {
                foreach (var k in x.components.ToArray()) Drop(k);
                x.destroyed = true;
            }
            objects.RemoveAll(x => x.destroyed);
            g.transform.parentT?.children.Remove(g.transform);
            g.transform.parentT = null;
        }

        static void Drop(Component c)
        {
            c.dying = true;
            (c as Behaviour)?.Sync();
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            StopRoutines(r => ReferenceEquals(r.owner, c));
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (var g in objects.ToArray())
                if (g.transform.parentT is null && !g.persistent) Kill(g);
            Application.loadedLevelName = name;
            building++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { building--; }
            Refresh(objects.ToList());
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (owner.dying || !owner.go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return;
            }
            if (routine is null) return;
            var r = new Routine { owner = owner, name = name };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            foreach (var r in routines)
                if (match(r)) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        /// <summary>Resumes the routine until its next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Step(Routine r)
        {
            while (!r.done)
            {
                object current;
                try
                {
                    if (!r.stack.Peek().MoveNext())
                    {
                        r.stack.Pop();
                        r.done = r.stack.Count == 0;
                        continue;
                    }
                    current = r.stack.Peek().Current;
                }
                catch (Exception e)
                {
                    Report(e);
                    r.done = true;
                    break;
                }
                if (current is IEnumerator inner) { r.stack.Push(inner); continue; }
                r.frame = frame;
                r.until = current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
                r.www = current as WWW;
                return;
            }
        }

        internal static void RunRoutines()
        {
            foreach (var r in routines.ToArray())
                if (!r.done && r.frame < frame && Time.time >= r.until && (r.www is null || r.www.isDone)) Step(r);
            routines.RemoveAll(r => r.done);
        }

        internal static void RunInvokes()
        {
            foreach (var p in invokes.ToArray())
                if (Time.time >= p.due)
                {
                    invokes.Remove(p);
                    if (!p.owner.dying) Call(p.owner, p.method);
                }
        }

        internal static void EndOfFrame()
        {
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list) Kill(o);
            }
            if (pendingLevel is null) return;
            var level = pendingLevel;
            pendingLevel = null;
            Load(level);
        }
    }
}
