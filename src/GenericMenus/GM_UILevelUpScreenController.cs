using UnityEngine;

namespace GenericMenus
{
	public class GM_UILevelUpScreenController : MonoBehaviour
	{
		[SerializeField] TextMesh txtLevel;

		/// <summary>
		/// Shows the new level for that many seconds.
		/// </summary>
		public void Show(int level, float seconds)
		{
			gameObject.SetActive(true);
			txtLevel.text = "LEVEL " + level;
			Invoke("Hide", seconds);
		}

		void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
