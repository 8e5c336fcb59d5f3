using UnityEngine;

/// <summary>
/// A floating text, such as the damage of a hit: rises, then goes back to its pool.
/// </summary>
public class TextEffectScript : MonoBehaviour
{
	private const float ANIM_TIME = 0.6f;
	private const float RISE = 40f;

	[SerializeField] TextMesh txt;

	public void animate(string text, Color color)
	{
		txt.text = text;
		txt.color = color;
		LeanTween.moveLocal(gameObject, transform.localPosition + new Vector3(0, RISE, 0), ANIM_TIME).setOnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}
}
