/*
 * Keeps one static instance so any code can raise the popup with a message and a retry action.
 * Retry hides the screen and then runs the stored action, while close only hides it.
 */
using System;
using UnityEngine;

namespace GenericMenus
{
	/// <summary>
	/// The scene's error popup: its retry button hides it and runs the call again.
	/// </summary>
	public class GM_UIErrorScreenController : MonoBehaviour
	{
		[SerializeField] GameObject screen;
		[SerializeField] TextMesh txtMessage;
		[SerializeField] GameObject closeButton;

		static GM_UIErrorScreenController instance;
		Action onRetry;

		void Awake()
		{
			instance = this;
		}

		public static void ShowErrorScreen(string message, Action onRetry)
		{
			ShowErrorScreen(message, true, onRetry);
		}

		/// <summary>
		/// With canClose false the close button is hidden, so retry is the player's only way out.
		/// </summary>
		public static void ShowErrorScreen(string message, bool canClose, Action onRetry)
		{
			Debug.Log("Error screen: " + message);
			instance.onRetry = onRetry;
			instance.txtMessage.text = message;
			instance.closeButton.SetActive(canClose);
			instance.screen.SetActive(true);
		}

		void OnRetryPressed()
		{
			screen.SetActive(false);
			if (onRetry != null)
				onRetry();
		}

		void OnClosePressed()
		{
			screen.SetActive(false);
		}
	}
}
