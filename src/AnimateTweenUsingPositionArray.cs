using UnityEngine;

/// <summary>
/// Slides its object to one of a set of local positions.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	[SerializeField] Vector3[] positions;
	[SerializeField] float time = 0.5f;

	public void MoveToPostion(int index)
	{
		MoveToPostion(index, false);
	}

	/// <summary>
	/// With overshoot set the move ends in a small bounce.
	/// </summary>
	public void MoveToPostion(int index, bool overshoot)
	{
		LTDescr tween = LeanTween.moveLocal(gameObject, positions[index], time);
		if (overshoot)
			tween.setEase(LeanTweenType.easeOutBack);
	}
}
