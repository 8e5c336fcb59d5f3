using UnityEngine;

/// <summary>
/// Plays a randomly chosen shot or beat clip for either the local or the opponent ball, and hides
/// the ball again when the shot ends.
/// </summary>
public class BallAnimationScript : MonoBehaviour
{
    public enum AnimTag
    {
        Local,
        Opponent
    }

    public enum BAnim
    {
        Shot,
        Beat
    }

    protected const int TOTAL_RUN_ANIMATIONS = 4;
    protected const int TOTAL_BEAT_ANIMATIONS = 4;

    public AnimTag tag;

    protected Animation animation;
    protected tk2dSprite sprite;

    private void Awake()
    {
        animation = GetComponent<Animation>();
        sprite = GetComponent<tk2dSprite>();
    }

    /// <summary>
    /// Shows the ball, then plays a clip named tag + kind + index, e.g. "OpponentBeat2". The int
    /// overload of Random.Range excludes its upper bound, so the index is 1 to 4.
    /// </summary>
    public void playAnimation(BAnim anim)
    {
        this.gameObject.SetActive(true);
        string animName = string.Empty;
        switch (anim)
        {
            case BAnim.Shot:
                animName = tag.ToString() + BAnim.Shot.ToString() + Random.Range(1, TOTAL_RUN_ANIMATIONS + 1);
                break;
            case BAnim.Beat:
                animName = tag.ToString() + BAnim.Beat.ToString() + Random.Range(1, TOTAL_BEAT_ANIMATIONS + 1);
                break;
        }

        animation.Play(animName);
    }

    /// <summary>
    /// Called by name, e.g. from an animation event, to hide the ball once the clip finishes.
    /// </summary>
    void OnShotAnimComplete()
    {
        this.gameObject.SetActive(false);
    }
}
