// Stand-in for the LeanTween tween library: tweens really interpolate, ticked by a hidden object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public enum LeanTweenType { linear, easeOutBack, easeInBack }

public class LTDescr
{
    internal GameObject go;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, delay, elapsed;
    internal bool started, pingPong, estimated, back, dead;
    internal int repeat, legs;
    internal Action onComplete;
    internal LeanTweenType ease;

    /// <summary>Plays to and back; without setRepeat it never ends.</summary>
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    /// <summary>Number of legs (ping-pong) or of plays before onComplete.</summary>
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    /// <summary>True: unscaled time, so the tween runs while timeScale is 0.</summary>
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { estimated = useEstimatedTime; return this; }

    /// <summary>Advances the tween; true once it has ended (onComplete called).</summary>
    internal bool Tick(float dt)
    {
        if (!started)
        {
            if ((delay -= dt) > 0f) return false;
            from = get();
            started = true;
            dt = -delay;
        }
        elapsed += dt;
        float r = time > 0f ? Math.Min(elapsed / time, 1f) : 1f, p = Ease(r);
        set(back ? to + (from - to) * p : from + (to - from) * p);
        if (r < 1f) return false;
        legs++;
        elapsed = 0f;
        if (pingPong ? repeat > 0 && legs >= repeat : legs >= repeat)
        {
            Engine.Try(onComplete);
            return true;
        }
        back = pingPong && !back;
        return false;
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            default: return t;
        }
    }
}

public static class LeanTween
{
    sealed class Ticker : MonoBehaviour
    {
        void Update() => Tick();
    }

    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Ticker ticker;

    /// <summary>
    /// This stub ignores maxSimultaneousTweens, while LeanTween uses it to size its pool of tween
    /// slots.
    /// </summary>
    public static void init(int maxSimultaneousTweens) => Ensure();

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, to, time, () => go.transform.localScale, v => go.transform.localScale = v);

    public static LTDescr scaleX(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0f, 0f), time, () => new Vector3(go.transform.localScale.x, 0f, 0f),
            v => { var s = go.transform.localScale; s.x = v.x; go.transform.localScale = s; });

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) =>
        Add(go, to, time, () => go.transform.localPosition, v => go.transform.localPosition = v);

    public static LTDescr moveLocalX(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0f, 0f), time, () => new Vector3(go.transform.localPosition.x, 0f, 0f),
            v => { var p = go.transform.localPosition; p.x = v.x; go.transform.localPosition = p; });

    /// <summary>Moves the world position's y.</summary>
    public static LTDescr moveY(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0f, 0f), time, () => new Vector3(go.transform.position.y, 0f, 0f),
            v => { var p = go.transform.position; p.y = v.x; go.transform.position = p; });

    /// <summary>The alpha of the SpriteRenderer's color, or else of the tk2dSprite's.</summary>
    public static LTDescr alpha(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0f, 0f), time, () => new Vector3(GetColor(go).a, 0f, 0f), v => SetAlpha(go, v.x));

    /// <summary>Drops the object's tweens without calling their onComplete.</summary>
    public static void cancel(GameObject go)
    {
        foreach (var t in tweens)
            if (ReferenceEquals(t.go, go)) t.dead = true;
        tweens.RemoveAll(t => t.dead);
    }

    static Color GetColor(GameObject go)
    {
        var renderer = go.GetComponent<SpriteRenderer>();
        return renderer != null ? renderer.color : go.GetComponent<tk2dSprite>().color;
    }

    static void SetAlpha(GameObject go, float a)
    {
        var renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null) renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, a);
        else
        {
            var sprite = go.GetComponent<tk2dSprite>();
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        }
    }

    static LTDescr Add(GameObject go, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        Ensure();
        var tween = new LTDescr { go = go, to = to, time = time, get = get, set = set };
        tweens.Add(tween);
        return tween;
    }

    static void Ensure()
    {
        if (ticker != null) return;
        var host = new GameObject("~LeanTween");
        Object.DontDestroyOnLoad(host);
        ticker = host.AddComponent<Ticker>();
    }

    static void Tick()
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.dead) continue;
            try { t.dead = t.go == null || t.Tick(t.estimated ? Time.unscaledDeltaTime : Time.deltaTime); }
            catch (Exception e) { t.dead = true; Engine.Report(e); }
        }
        tweens.RemoveAll(t => t.dead);
    }

    internal static void Reset()
    {
        tweens.Clear();
        ticker = null;
    }
}
