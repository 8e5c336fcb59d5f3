using UnityEngine;

[System.Serializable]
public class ResultDO{
	
	private SlotItemDO item;
	private int payLine;

	/// <summary>
	/// pPayLine is the pay line count that SlotItemDO indexes with, where three matches maps to array
	/// slot 0.
	/// </summary>
	public ResultDO(SlotItemDO pItem, int pPayLine){
		this.item = pItem;
		this.payLine = pPayLine;
	}

	public void setResult(SlotItemDO pItem, int pPayLine){
		this.item = pItem;
		this.payLine = pPayLine;
	}
	public void printResult(){
		Debug.Log("Item id : "+ item.itemId+ "\tCount : "+ payLine);
	}
	public SlotItemDO getItem(){
		return this.item;
	}
	public int getPlayLine(){
		return this.payLine;
	}
	
	/// <summary>
	/// Exposes the item type as an int so results can be ordered by type.
	/// </summary>
	public int typeForSort(){
		return (int)item.type;
	}
	
}
