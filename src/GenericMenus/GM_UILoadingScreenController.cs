using UnityEngine;

namespace GenericMenus
{
	/// <summary>
	/// The scene's loading overlay; it sits on an active object and shows or hides its screen child.
	/// </summary>
	public class GM_UILoadingScreenController : MonoBehaviour
	{
		[SerializeField] GameObject screen;
		[SerializeField] TextMesh txtMessage;

		static GM_UILoadingScreenController instance;

		void Awake()
		{
			instance = this;
		}

		public static void ShowLoadingScreen()
		{
			ShowLoadingScreen("Loading");
		}

		public static void ShowLoadingScreen(string message)
		{
			if (instance == null)
				return;

			instance.txtMessage.text = message;
			instance.screen.SetActive(true);
		}

		public static void HideLoadingScreen()
		{
			if (instance == null)
				return;

			instance.screen.SetActive(false);
		}
	}
}
