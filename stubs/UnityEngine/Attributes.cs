// Stand-in for the engine's attributes, message options and yield instructions (UnityEngine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>Waits scaled time: a timeScale of 0 holds the coroutine.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Resumes at the next frame.</summary>
    public sealed class WaitForFixedUpdate { }
}
