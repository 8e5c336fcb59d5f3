// Stand-in for the 2D toolkit's sprite, sprite animator and button (tk2d): sprites are their names, nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public int spriteId;

    /// <summary>The last name given to SetSprite.</summary>
    public string CurrentSpriteName { get; private set; }

    public void SetSprite(string name) => CurrentSpriteName = name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>The last clip played by name.</summary>
    public string ClipName { get; private set; }

    /// <summary>Plays the current clip again: ClipName stays.</summary>
    public void Play() { }

    public void Play(string name) => ClipName = name;
}

public class tk2dButton : MonoBehaviour
{
    public string buttonUpSprite, buttonDownSprite;
}
