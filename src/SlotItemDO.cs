/*
 * Serializable data for one slot item. Its per-payline arrays are read at index payLine minus 3,
 * so three matches read slot 0 and five read slot 2.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class SlotItemDO{

	public string optionalName;
	public string itemId;
	
	public GPC.ItemType type;
	public GPC.AttackItemType attackType;
	
	public int[] paylineQuantity;
	public float[] usageValue;
	public float energyConsumed;
	
	public float getUsageValue(int payLine) {
		// A payLine of -1 falls back to the first entry.
		if (payLine == -1) {
			return usageValue[0];
		}
		return usageValue[payLine-3];
	}
	public float getItemQuantity(int payLine) {
		return paylineQuantity[payLine - 3];
	}
	
}
