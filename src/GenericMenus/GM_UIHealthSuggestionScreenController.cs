using System;

namespace GenericMenus
{
	/// <summary>
	/// Suggests a health refill before a match; its continue button plays on anyway.
	/// </summary>
	public class GM_UIHealthSuggestionScreenController : GM_UIView
	{
		Action onContinue;

		public void Show(Action pOnContinue)
		{
			onContinue = pOnContinue;
			Show();
		}

		void OnContinuePressed()
		{
			if (onContinue != null)
				onContinue();
		}
	}
}
