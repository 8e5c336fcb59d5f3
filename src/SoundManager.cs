/*
 * A scene singleton that plays sounds held by child objects, looked up by name, after an optional
 * delay. Attack sounds sit under attackSounds and other sounds sit under this object. A name with
 * no matching child is ignored. Playing an attack sound also stops the running sound at once.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager Instance { get; private set; }

    public GameObject attackSounds;

    void Awake()
    {
        Instance = this;
    }

    public void playattackSound(string key, float delay)
    {
        Transform go = attackSounds.transform.FindChild(key);
        if (go != null)
        {
            StartCoroutine(playAfterDelay(go.audio, delay));
        }
        stopNormalSound("running", 0);
    }

    public void playNormalSound(string key, float delay = 0)
    {
        Transform go = transform.FindChild(key);
        if (go != null)
        {
            StartCoroutine(playAfterDelay(go.audio, delay));
        }
    }

    public void stopNormalSound(string key, float delay)
    {
        Transform go = transform.FindChild(key);
        if (go != null)
        {
            go.audio.Stop();
        }
    }

    /// <summary>
    /// The wait runs as a coroutine on this component, so the sound is dropped if the object is
    /// deactivated or destroyed first.
    /// </summary>
    private IEnumerator playAfterDelay(AudioSource audio, float delay)
    {
        yield return new WaitForSeconds(delay);
        Methods.playSound(audio);
    }
}
