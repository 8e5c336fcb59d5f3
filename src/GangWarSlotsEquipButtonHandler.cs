/*
 * Forwards the slot number parsed from this object's name to the store.
 */
using UnityEngine;

public class GangWarSlotsEquipButtonHandler : MonoBehaviour {

	[SerializeField]
	private GangWarSlotsStoreController		store;

	private void onSlotSelected()
	{
		store.onSlotSelected(int.Parse(gameObject.name));
	}
}
