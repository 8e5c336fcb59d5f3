// Stand-in for the engine's Transform (UnityEngine): hierarchy, positions and scale (no rotation or scale math).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>The parent's position plus localPosition.</summary>
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }

        /// <summary>Setting keeps the world position.</summary>
        public Transform parent
        {
            get => parentT;
            set => SetParent(value, -1);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child whose name matches exactly is found; Unity's Find and FindChild also
        /// accept a slash-separated path to deeper children.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal void SetParent(Transform p, int index)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = p;
            if (p is not null) p.children.Insert(index < 0 || index > p.children.Count ? p.children.Count : index, this);
            position = world;
            Engine.Refresh(Engine.Tree(gameObject));
        }
    }
}
