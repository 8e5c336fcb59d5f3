using GenericMenus;
using UnityEngine;

/// <summary>
/// The store tutorial: open the store, choose or buy an item, pick its slot. Each ActionPerformed
/// moves it one step on; after the last it is marked shown and closes.
/// </summary>
public class GangWarSlots_TutorialUI : MonoBehaviour
{
	[SerializeField] TextMesh txtMessage;

	static readonly string[] STEPS =
	{
		"Tap PLAY to upgrade your gang",
		"Choose an item to buy or equip",
		"Select a slot to place the item"
	};

	static GangWarSlots_TutorialUI instance;
	static int step;
	GM_UIRootController root;

	public static bool IsTutorialActive { get; private set; }

	public void Show(GM_UIRootController pRoot)
	{
		root = pRoot;
		instance = this;
		step = 0;
		IsTutorialActive = true;
		txtMessage.text = STEPS[step];
		GAEventLogger.ResetEventFlow(ref GAEventLogger.EquipWeaponTutorialFlow);
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "EquipWeaponsDialogue");
	}

	public static void ActionPerformed()
	{
		if (!IsTutorialActive)
			return;

		step++;
		if (step < STEPS.Length)
		{
			instance.txtMessage.text = STEPS[step];
			return;
		}

		IsTutorialActive = false;
		PreferenceManager.setStoreTutorialShown();
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "TutorialDone");
		instance.gameObject.SetActive(false);
	}

	void OnPlayPressed()
	{
		root.BringScreenInView(GM_UIConstants.UI_Screens.STORE);
	}
}
