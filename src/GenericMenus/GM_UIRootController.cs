/*
 * Fills the top bar's cash and level on start and opens screens. Each opened screen pushes an
 * action that hides it onto a static back stack. While enabled, the root listens to the top bar's
 * back event, and each press pops the newest entry, so screens close in reverse order of opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GenericMenus
{
	/// <summary>
	/// The menu scene's root: fills the top bar, opens the screens and keeps the back stack, whose newest
	/// entry closes the screen opened last.
	/// </summary>
	public class GM_UIRootController : MonoBehaviour
	{
		[SerializeField] protected GM_UITopBarController topBar;
		[SerializeField] GM_UIView storeScreen;
		[SerializeField] GM_UIView inAppScreen;
		[SerializeField] GM_UIView healthRefillScreen;
		[SerializeField] GM_UIView energyRefillScreen;

		static GM_UIRootController instance;
		/// <summary>
		/// Static so the static OnBackPressed can reach it; Awake clears it so entries from a
		/// previous instance are dropped.
		/// </summary>
		static List<Action> backEvents = new List<Action>();

		void Awake()
		{
			instance = this;
			backEvents.Clear();
		}

		public virtual void Start()
		{
			UpdateCash();
			GM_UIConstants.UserLevelInfo info = GM_UIConstants.getUserLevelInfo();
			// Progress is the share of the level's XP span reached: with min 5, max 9 and current
			// 7, the bar gets (7-5)/(9-5) = 0.5.
			topBar.UpdateLevelUI(info.USER_LEVEL, (float)(info.USER_LEVEL_CURRENT_XP - info.USER_LEVEL_MIN_XP) / (info.USER_LEVEL_MAX_XP - info.USER_LEVEL_MIN_XP));
		}

		public virtual void OnEnable()
		{
			GM_UITopBarController.onBackPressed += OnBackPressed;
		}

		public virtual void OnDisable()
		{
			GM_UITopBarController.onBackPressed -= OnBackPressed;
		}

		public virtual void BringScreenInView(GM_UIConstants.UI_Screens screen)
		{
			switch (screen)
			{
			case GM_UIConstants.UI_Screens.STORE:
				showScreen(storeScreen);
				break;
			case GM_UIConstants.UI_Screens.GAMEPLAY:
				// The gameplay scene name is set as the target before LoadingScene is loaded.
				SwitchScreenScript.Target = "SlotsGameplay";
				Application.LoadLevel("LoadingScene");
				break;
			}
		}

		public void PushBackButtonEventForScreen(Action onBack)
		{
			backEvents.Add(onBack);
		}

		/// <summary>
		/// Runs and drops the newest back entry; with none left nothing happens.
		/// </summary>
		public static void OnBackPressed()
		{
			if (backEvents.Count == 0)
				return;

			Action onBack = backEvents[backEvents.Count - 1];
			// The entry is removed before it runs, so an action that pushes a new entry keeps that
			// entry on the stack.
			backEvents.RemoveAt(backEvents.Count - 1);
			onBack();
		}

		public static void ShowInAppScreen()
		{
			instance.showScreen(instance.inAppScreen);
		}

		public void ShowHealthRefillScreen()
		{
			showScreen(healthRefillScreen);
		}

		public void ShowEnergyRefillScreen()
		{
			showScreen(energyRefillScreen);
		}

		public void UpdateCash()
		{
			topBar.UpdateCash();
		}

		void showScreen(GM_UIView view)
		{
			view.Show();
			PushBackButtonEventForScreen(() =>
			{
				view.Hide();
			});
		}

		void OnStoreButtonPressed()
		{
			BringScreenInView(GM_UIConstants.UI_Screens.STORE);
		}

		void OnGameplayButtonPressed()
		{
			BringScreenInView(GM_UIConstants.UI_Screens.GAMEPLAY);
		}
	}
}
