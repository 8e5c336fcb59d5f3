using UnityEngine;

/// <summary>
/// A thrown weapon flying from one fighter to the other, then back to its pool.
/// </summary>
public class ThrowItemScript : MonoBehaviour
{
	private const float THROW_TIME = 0.3f;

	[SerializeField] tk2dSprite sprite;

	/// <summary>
	/// direction faces the sprite: -1 for the player's throws, 1 for the opponent's.
	/// </summary>
	public void throwItem(string itemId, Vector3 from, Vector3 to, int direction)
	{
		sprite.SetSprite(itemId);
		transform.position = from;
		transform.localScale = new Vector3(direction, 1, 1);
		LeanTween.moveLocal(gameObject, transform.localPosition + (to - from), THROW_TIME).setOnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}
}
