/*
 * Plays the stand change between overs. setTime has to be called first: it hides the other set of
 * stands and chooses the day or night set as currentStands. switchOver waits DELAY seconds and
 * then calls setStands, which shows a blocker and scales the change text in. When that finishes
 * the text slides right and then hides itself and the blocker. At the same time the current stand
 * fades out and the next one fades in, cycling through the array.
 */
using UnityEngine;
using System.Collections;

public class OverCompleteScript : MonoBehaviour
{
    public enum DayTime
    {
        Day,
        Night
    };

    private enum TweenType
    {
        FadeIn,
        FadeOut
    }

    protected const float FADE_TIME = 2.0f;
    protected const float TEXT_TWEEN_TIME = 0.8f;
    protected const float DELAY = 1.0f;

    public GameObject[] StandsNight;
    public GameObject[] StandsDay;


    /// <summary>
    /// Null until setTime runs, so setStands would fail if switchOver came first.
    /// </summary>
    private GameObject[] currentStands;

    /// <summary>
    /// Index of the stand now showing; it wraps. With 3 stands and a counter of 2, stand 2 fades
    /// out and stand 0 fades in.
    /// </summary>
    private int standCounter;

    public GameObject blocker;
    public GameObject changeText;



    void Awake()
    {
    }

    public void switchOver()
    {
        Debug.Log("************************* SWITCH ********************************");

        // Invoke looks setStands up by name, so renaming that method would silently stop the
        // switch.
        Invoke("setStands", DELAY);
    }

    public void setTime(DayTime dt)
    {

        if (dt == DayTime.Day)
        {
            for (int j = 0; j < StandsNight.Length; j++)
            {
                StandsNight[j].SetActive(false);
            }
            currentStands = StandsDay;
        }
        else
            if (dt == DayTime.Night)
            {
                for (int j = 0; j < StandsDay.Length; j++)
                {
                    StandsDay[j].SetActive(false);
                }
                currentStands = StandsNight;
            }

    }

    private void setStands()
    {
        blocker.SetActive(true);

        // The scale and position are reset on every call, so each over replays the text animation
        // from the start.
        changeText.transform.localScale = Vector3.zero;
        changeText.transform.position = new Vector3(0, 0, -150);
        changeText.SetActive(true);

        // The two text tweens take 0.8 seconds each, so the blocker goes away after about 1.6
        // seconds, before the 2-second stand fade has ended.
        LeanTween.scale(changeText, Vector3.one, TEXT_TWEEN_TIME).setOnComplete(OnTextScaleComplete).setEase(LeanTweenType.easeOutBack);

        GameObject go    = currentStands[standCounter];
        standCounter = (standCounter + 1) % currentStands.Length;
        GameObject other = currentStands[standCounter];

        StartCoroutine(tk2dAlphaRoutine(go, FADE_TIME, TweenType.FadeOut));
        StartCoroutine(tk2dAlphaRoutine(other, FADE_TIME, TweenType.FadeIn));
    }

    private void OnTextScaleComplete()
    {
        LeanTween.moveLocal(changeText, new Vector3(480f, 0, -150), TEXT_TWEEN_TIME).setOnComplete(OnTextMoveComplete).setEase(LeanTweenType.easeInBack);
    }

    private void OnTextMoveComplete()
    {
        changeText.SetActive(false);
        blocker.SetActive(false);
    }

    /// <summary>
    /// Fades only the sprite's alpha, from its current colour. Because the loop yields before each
    /// step, the first change shows one frame later. Color.Lerp clamps its factor, so a last step
    /// with timer past pTime still lands exactly on the target alpha.
    /// </summary>
    IEnumerator tk2dAlphaRoutine(GameObject go, float pTime, TweenType type)
    {
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();

        Color startColor = sprite.color;
        Color endColor = Color.clear;
        if (type == TweenType.FadeIn)
        {
            endColor = new Color(startColor.r, startColor.g, startColor.b, 1);
        }
        else
        {
            endColor = new Color(startColor.r, startColor.g, startColor.b, 0);
        }

        float timer = 0;
        while (timer < pTime)
        {
            yield return null;
            timer += Time.deltaTime;
            sprite.color = Color.Lerp(startColor, endColor, timer / pTime);
        }
    }
}
