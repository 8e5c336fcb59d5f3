using GenericMenus;
using UnityEngine;

/// <summary>
/// The coin packs on sale; a pack's button asks the billing for it.
/// </summary>
public class InAppScreenHandler : GM_UIView
{
	[SerializeField] tk2dUIItem[] packButtons;
	[SerializeField] TextMesh[] packTexts;

	void Awake()
	{
		for (int i = 0; i < packButtons.Length; i++)
		{
			int pack = i;
			packTexts[i].text = InAppHandler.CoinsQuantityArray[i] + " COINS";
			packButtons[i].OnClick += () =>
			{
				InAppHandler.purchaseProduct(InAppHandler.InAppIDArray[pack]);
			};
		}
	}
}
