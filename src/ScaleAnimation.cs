using UnityEngine;

/// <summary>
/// Pulses its object while enabled; disabling restores the scale it had.
/// </summary>
public class ScaleAnimation : MonoBehaviour
{
	[SerializeField] float scale = 1.2f;
	[SerializeField] float time = 0.3f;

	Vector3 startScale;

	void OnEnable()
	{
		startScale = transform.localScale;
		LeanTween.scale(gameObject, startScale * scale, time).setLoopPingPong();
	}

	void OnDisable()
	{
		LeanTween.cancel(gameObject);
		transform.localScale = startScale;
	}
}
