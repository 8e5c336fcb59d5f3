// Stand-in for the engine's static services (UnityEngine): Time, Input, Application, Debug, Random, Mathf, SystemInfo, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Simulated time: advanced by EngineHost.RunFrame, never by the wall clock.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode { Escape = 27, Space = 32 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>Loads at the end of the current frame; an unregistered name throws.</summary>
        public static void LoadLevel(string name)
        {
            if (!Engine.scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            Engine.pendingLevel = name;
        }

        /// <summary>
        /// Unity returns an AsyncOperation; here nothing is returned and the load waits for the end
        /// of the frame, as LoadLevel does.
        /// </summary>
        public static void LoadLevelAsync(string name) => LoadLevel(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// max is never returned because NextDouble stays below 1, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            Environment.GetEnvironmentVariable("SLOTS_DEVICE_ID") is { Length: > 0 } id ? id : "local-device";
    }

    /// <summary>Nothing is drawn.</summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
