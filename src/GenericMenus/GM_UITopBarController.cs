/*
 * Shows cash and level when told to. Each frame it redraws health and stamina from the static
 * getters when they are set, but skips stamina while AnimateStamina's tween runs. The back button
 * raises the static onBackPressed event for its subscribers.
 */
using System;
using UnityEngine;

namespace GenericMenus
{
	/// <summary>
	/// The bar over every screen: cash, level, health and stamina, the in-app button and the back
	/// button. Health and stamina follow the getters each frame.
	/// </summary>
	public class GM_UITopBarController : MonoBehaviour
	{
		public static Func<float> getHealthPercentage;
		public static Func<float> getStaminaPercentage;
		public static event Action onBackPressed;

		private const float STAMINA_ANIM_TIME = 1f;

		[SerializeField] TextMesh txtCash;
		[SerializeField] TextMesh txtLevel;
		[SerializeField] GameObject levelBar;
		[SerializeField] GameObject healthBar;
		[SerializeField] TextMesh txtHealth;
		[SerializeField] GameObject staminaBar;
		[SerializeField] TextMesh txtStamina;
		[SerializeField] InAppScreenHandler inAppScreen;

		/// <summary>
		/// True from AnimateStamina's start until its tween completes, so Update doesn't overwrite
		/// the bar mid-tween.
		/// </summary>
		bool isAnimatingStamina;

		void Update()
		{
			if (getHealthPercentage != null)
				setBar(healthBar, txtHealth, getHealthPercentage());

			if (getStaminaPercentage != null && !isAnimatingStamina)
				setBar(staminaBar, txtStamina, getStaminaPercentage());
		}

		public void UpdateCash()
		{
			UpdateCash(GM_UIConstants.getUserCash());
		}

		public void UpdateCash(int cash)
		{
			txtCash.text = cash.ToString();
		}

		public void UpdateLevelUI(int level, float progress)
		{
			txtLevel.text = "LEVEL " + level;
			Vector3 scale = levelBar.transform.localScale;
			// The bar's x scale is the progress fraction itself, so 1 is full width.
			scale.x = progress;
			levelBar.transform.localScale = scale;
		}

		/// <summary>
		/// Runs the stamina bar down to the current value, then calls back.
		/// </summary>
		public void AnimateStamina(Action onComplete)
		{
			isAnimatingStamina = true;
			float percentage = getStaminaPercentage();
			// The text jumps to the new value at once while the bar tweens over STAMINA_ANIM_TIME.
			txtStamina.text = Mathf.Ceil(percentage * 100) + "%";
			LeanTween.scaleX(staminaBar, percentage, STAMINA_ANIM_TIME).setOnComplete(() =>
			{
				isAnimatingStamina = false;
				onComplete();
			});
		}

		public void onTopBarInappPressed()
		{
			inAppScreen.Show();
		}

		void OnBackButtonPressed()
		{
			if (onBackPressed != null)
				onBackPressed();
		}

		/// <summary>
		/// Percentage is a 0-1 fraction: 0.423 gives x scale 0.423 and the text "43%", since Ceil
		/// rounds 42.3 up.
		/// </summary>
		void setBar(GameObject bar, TextMesh text, float percentage)
		{
			Vector3 scale = bar.transform.localScale;
			scale.x = percentage;
			bar.transform.localScale = scale;
			text.text = Mathf.Ceil(percentage * 100) + "%";
		}
	}
}
