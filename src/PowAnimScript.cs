using UnityEngine;

/// <summary>
/// The hit flash: pops up in the given colour, then goes back to its pool.
/// </summary>
public class PowAnimScript : MonoBehaviour
{
	private const float ANIM_TIME = 0.3f;

	[SerializeField] tk2dSprite sprite;

	public void animate(Color color)
	{
		sprite.color = color;
		transform.localScale = Vector3.zero;
		LeanTween.scale(gameObject, Vector3.one, ANIM_TIME).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}
}
