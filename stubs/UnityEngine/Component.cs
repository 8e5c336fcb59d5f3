// Stand-in for the engine's Component, Behaviour and MonoBehaviour (UnityEngine).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() => go.GetComponent<T>();

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            go.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        internal bool on = true, live, started;

        /// <summary>Toggling calls OnEnable/OnDisable while the object is active; coroutines go on.</summary>
        public bool enabled
        {
            get => on;
            set { on = value; Sync(); }
        }

        /// <summary>Delivers OnEnable/OnDisable when being enabled-and-active changes.</summary>
        internal void Sync()
        {
            bool want = awoken && on && !dying && !go.dying && go.activeInHierarchy;
            if (want == live) return;
            live = want;
            Engine.Call(this, want ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        /// <summary>
        /// In this stub both StartCoroutine overloads return nothing, while Unity's return a
        /// Coroutine that can be yielded on or stopped.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            var m = Engine.Find(GetType(), methodName, 0);
            if (m is null) Debug.Log("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
            else Engine.StartRoutine(this, go.activeInHierarchy ? Engine.Invoke(this, m, new object[0]) as IEnumerator : null, methodName);
        }

        public void StopCoroutine(string methodName) =>
            Engine.StopRoutines(r => ReferenceEquals(r.owner, this) && methodName != null && r.name == methodName);

        /// <summary>Calls the method after that much scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            if (Engine.Find(GetType(), methodName, 0) is null) Debug.Log("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Time.time + time });
        }

        public static void print(object message) => Debug.Log(message);
    }
}
