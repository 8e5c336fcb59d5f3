// Stand-in for the engine's Android bridge (UnityEngine): a device stand-in that logs each call.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            Debug.Log("[device] AndroidJNI.AttachCurrentThread()");
            return 0;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal AndroidJavaObject(string className) => this.className = className;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>An AndroidJavaObject for that field when one is asked for, else the default value.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("[device] " + className + ".GetStatic(" + fieldName + ")");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }

        public void CallStatic(string methodName, params object[] args) =>
            Debug.Log("[device] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
    }
}
