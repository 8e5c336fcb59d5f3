using UnityEngine;

namespace GenericMenus
{
	/// <summary>
	/// A menu screen. A hidden screen stays active at zero scale, so it keeps running while out of view.
	/// </summary>
	public class GM_UIView : MonoBehaviour
	{
		private const float POP_TIME = 0.25f;

		public virtual void Show()
		{
			gameObject.SetActive(true);
			LeanTween.cancel(gameObject);
			transform.localScale = Vector3.zero;
			Methods.scalePopUp(gameObject, 1f, POP_TIME);
		}

		public virtual void Hide()
		{
			LeanTween.cancel(gameObject);
			transform.localScale = Vector3.zero;
		}
	}
}
