// Stand-in for the engine's host (UnityEngine, not an engine name): scenes, frame loop, keys, app events; for the start program and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Unscaled seconds per frame.</summary>
        public static float FrameStep = 1f / 30f;

        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static IEnumerable<GameObject> Objects => Engine.objects.ToArray();
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>Loads at once what Application.LoadLevel loads at the end of the frame.</summary>
        public static void LoadScene(string name) => Engine.Load(name);

        /// <summary>Time, keys, Start, Update, coroutines, invokes, posted actions, destroys, level load.</summary>
        public static void RunFrame()
        {
            Engine.frame++;
            Time.unscaledDeltaTime = FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameStep;
            Input.keysUp = pressed;
            pressed = new HashSet<KeyCode>();
            var posts = Engine.posts;
            Engine.posts = new List<Action>();
            var all = Engine.Behaviours();
            foreach (var b in all)
                if (b.live && !b.started) { b.started = true; Engine.Call(b, "Start"); }
            foreach (var b in all)
                if (b.live && b.started) Engine.Call(b, "Update");
            Engine.RunRoutines();
            Engine.RunInvokes();
            foreach (var a in posts) Engine.Try(a);
            Engine.EndOfFrame();
        }

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++) RunFrame();
        }

        /// <summary>Input.GetKeyUp(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static void Pause() => Engine.Broadcast("OnApplicationPause", true);
        public static void Resume() => Engine.Broadcast("OnApplicationPause", false);

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Runs the action once at the next frame.</summary>
        public static void Post(Action action) => Engine.posts.Add(action);

        /// <summary>Destroys every object (persistent too) and forgets scenes, posts, invokes, coroutines, tweens,
        /// the social sign-in, billing listeners, time and exceptions; PlayerPrefs are read again on next use.</summary>
        public static void Reset()
        {
            foreach (var g in Engine.objects.ToArray())
                if (g.transform.parentT is null) Engine.Kill(g);
            Engine.objects.Clear();
            Engine.scenes.Clear();
            Engine.posts.Clear();
            Engine.invokes.Clear();
            Engine.routines.Clear();
            Engine.doomed.Clear();
            Engine.pendingLevel = null;
            Engine.building = Engine.frame = 0;
            pressed.Clear();
            Input.keysUp.Clear();
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Application.loadedLevelName = null;
            PlayerPrefs.Unload();
            LeanTween.Reset();
            FB.Reset();
            InAppHandler.Reset();
            Exceptions.Clear();
        }
    }
}
