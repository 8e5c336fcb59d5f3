// Stand-in for the engine's GameObject (UnityEngine): components, activation, tags and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public AudioSource audio => GetComponent<AudioSource>();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh(Engine.Tree(this));
        }

        /// <summary>Awake and OnEnable run at once when the object is active (not while a scene is being built).</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Engine.Refresh(new List<GameObject> { this });
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>
        /// Any string is accepted as a tag, and one that matches nothing gives null; Unity throws
        /// for a tag not defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Calls the parameterless method of that name on every component; nothing on an inactive object.</summary>
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                {
                    var m = Engine.Find(c.GetType(), methodName, 0);
                    if (m is null) continue;
                    received = true;
                    Engine.Invoke(c, m, Array.Empty<object>());
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Out.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
    }
}
