using System;
using UnityEngine;

/// <summary>
/// Small sound and scale effects shared by the screens.
/// </summary>
public class Methods
{
    public static void playSound(AudioSource audio)
    {
        if (audio != null)
        {
            audio.Play();
        }
    }

    /// <summary>
    /// Grows the object to scale with an overshoot, as a popup opens. Popups and pulses run on real
    /// time, so they also play while the game is paused by a zero time scale.
    /// </summary>
    public static void scalePopUp(GameObject go, float scale, float time, Action onComplete = null)
    {
        LTDescr tween = LeanTween.scale(go, new Vector3(scale, scale, scale), time).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        if (onComplete != null)
        {
            tween.setOnComplete(onComplete);
        }
    }

    /// <summary>
    /// Pulses between the current scale and scale until the object's tweens are cancelled.
    /// </summary>
    public static void scaleUpDownContinuous(GameObject go, float scale, float time, Action onComplete = null)
    {
        LTDescr tween = LeanTween.scale(go, new Vector3(scale, scale, scale), time).setLoopPingPong().setUseEstimatedTime(true);
        if (onComplete != null)
        {
            tween.setOnComplete(onComplete);
        }
    }

    /// <summary>
    /// One pulse: up to scale and back.
    /// </summary>
    public static void scaleUpDown(GameObject go, float scale, float time)
    {
        LeanTween.scale(go, new Vector3(scale, scale, scale), time).setRepeat(2).setLoopPingPong();
    }
}
