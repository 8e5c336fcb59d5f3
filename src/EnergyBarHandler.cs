/*
 * Manages one fighter's energy-gated attack buttons. Clicks on the local side, or bot choices on
 * the opponent side, reach useAttack, which spends energy on energyBarUI and, for item attacks,
 * updates the AttackItemInventory. Slot results arrive through processAttackData and
 * processEnergy: they fill energy, spend it on automatic items, or hand other items to the
 * inventory along with this handler. addButtonUi, updateButtonUi and removeButtonUi maintain the
 * item buttons. setButtonsVisibility re-enables whatever the current energy affords, and useAttack
 * locks the local side after each attack. After each bot move, botMove schedules a refresh of the
 * other spinner's buttons.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EnergyBarHandler : MonoBehaviour {

	public SlotsGameplayScript gameplay;
	public SpinnerScript spinner;

	public EnergyBarScript energyBarUI;
	private AttackItemInventory inventory;

	public eButtonScript btnPunch;
	public eButtonScript btnKick;
	public eButtonScript[] btnAttackItems;

	private static Dictionary<string, int> sz;

	private float[] botProb = {5, 1, 3};
	private float[] botProbCum  = {1, 1, 1};	//Dummy values

	/// <summary>
	/// Seconds between a bot move and the refresh of the other side's buttons; a turn where the bot
	/// does nothing waits half of it, 0.25 seconds.
	/// </summary>
	private const float OPPONENT_VISIBILITY_TIME = 0.5f;

	//**********************

	private void Awake() {
		inventory = new AttackItemInventory();
		// setEnergyBar resets current energy to zero, so each fight starts with an empty bar whose
		// maximum is GPC.MAX_ENERGY.
		energyBarUI.setEnergyBar(GPC.MAX_ENERGY);
		
		// On the opponent side the colliders of punch, kick and the first three item buttons are
		// switched off; the loop indexes exactly three entries, so btnAttackItems needs at least
		// three.
		if (GPC.isOpponent(spinner)) 
		{
			btnPunch.collider.enabled = false;
			btnKick.collider.enabled = false;
			for (int i = 0; i < 3; i++) 
			{
				btnAttackItems[i].collider.enabled = false;
			}
		}
	}
	
	public void setDefaultAttackButtonValues() 
	{
		btnPunch.defaultEnergyConsumption = GPC.PunchEnergyConsuption;
		btnKick.defaultEnergyConsumption = GPC.KickEnergyConsuption;

		btnPunch.setPosition(GPC.PunchEnergyConsuption);
		btnKick.setPosition(GPC.KickEnergyConsuption);
	}

	/// <summary>
	/// Switches off the UiItem colliders of every button, hidden item slots included; no method of
	/// this class turns them back on.
	/// </summary>
	public void disableAllButtons(){
		for (int i = 0; i < btnAttackItems.Length; i++) {
			btnAttackItems[i].UiItem.collider.enabled = false;
		}
		btnPunch.UiItem.collider.enabled = false;
		btnKick.UiItem.collider.enabled = false;
	}

	#region Manual Button Handler

	/// <summary>
	/// Only the local side listens to clicks. The opponent's handlers are called directly by the
	/// bot strategies, so this early return keeps its buttons from firing attacks on click.
	/// </summary>
	private void OnEnable() {
		if (GPC.isOpponent(spinner))
			return;
		btnPunch.UiItem.OnClick += OnPunchPressed;
		btnKick.UiItem.OnClick += OnKickPressed;

		btnAttackItems[0].UiItem.OnClick += OnAttackItemOne;
		btnAttackItems[1].UiItem.OnClick += OnAttackItemTwo;
		btnAttackItems[2].UiItem.OnClick += OnAttackItemThree;
	}
	
	private void OnDisable() {
		if (GPC.isOpponent(spinner))
			return;
		btnPunch.UiItem.OnClick -= OnPunchPressed;
		btnKick.UiItem.OnClick -= OnKickPressed;
		
		btnAttackItems[0].UiItem.OnClick -= OnAttackItemOne;
		btnAttackItems[1].UiItem.OnClick -= OnAttackItemTwo;
		btnAttackItems[2].UiItem.OnClick -= OnAttackItemThree;
	}
	
	private void OnPunchPressed() {
		useAttack (GPC.ID_PUNCH, null);
	}
	
	private void OnKickPressed() {
		useAttack (GPC.ID_KICK, null);
	}
	
	private void OnAttackItemOne() {
		Debug.Log(btnAttackItems[0].SlotItem.optionalName +" pressed");
		useAttack (GPC.ID_DYNAMIC, btnAttackItems[0].SlotItem);
	}
	
	private void OnAttackItemTwo() {
		Debug.Log(btnAttackItems[1].SlotItem.optionalName +" pressed");
		useAttack (GPC.ID_DYNAMIC, btnAttackItems[1].SlotItem);
	}
	
	private void OnAttackItemThree() {
		Debug.Log(btnAttackItems[2].SlotItem.optionalName +" pressed");
		useAttack (GPC.ID_DYNAMIC, btnAttackItems[2].SlotItem);
	}
	#endregion

	#region API
	
	/// <summary>
	/// Does nothing after game over. Otherwise it sets each visible item slot from its own cost, so
	/// a slot costing 20 becomes usable at energy 20 or more, and skips hidden slots.
	/// </summary>
	public void setButtonsVisibility() {
		if (GPC.isGameOver) 
		{			//Game is over... don't set any button state
			return;
		}
		
		setPunchKickState();
		
		for (int i = 0; i < btnAttackItems.Length; i++) 
		{
			if (btnAttackItems[i].gameObject.activeSelf) {
				btnAttackItems[i].setUseState( (energyBarUI.Energy >= btnAttackItems[i].SlotItem.energyConsumed) );
			}
		}
	}
	
	/// <summary>
	/// When getGameTutorialShowin is false, GPC.TUTORIAL_STEP_NUMBER scripts the local side. Step 3
	/// locks both buttons, step 2 locks punch and allows kick by energy, step 1 locks kick and
	/// allows punch by energy, and any other step checks both. The opponent side and the true
	/// branch decide by energy alone: with energy 12, punch cost 10 and kick cost 15, punch is
	/// usable and kick is locked.
	/// </summary>
	private void setPunchKickState() {
		if(!PreferenceManager.getGameTutorialShowin()){			
			switch(GPC.TUTORIAL_STEP_NUMBER){
			case 3:
				if (!GPC.isOpponent (spinner)) {			
					btnPunch.setUseState (false);
					btnKick.setUseState (false);
				} else {
					if (energyBarUI.Energy >= GPC.PunchEnergyConsuption) {
						btnPunch.setUseState (true);
					} else {
						btnPunch.setUseState (false);
					}

					if (energyBarUI.Energy >= GPC.KickEnergyConsuption) {
						btnKick.setUseState (true);
					} else {
						btnKick.setUseState (false);
					}
				}
				break;			
			case 2:
				if(!GPC.isOpponent(spinner)){
					btnPunch.setUseState(false);
					if (energyBarUI.Energy >= GPC.KickEnergyConsuption) {
						btnKick.setUseState (true);
					} else {
						btnKick.setUseState (false);
					}
				}else{
					if (energyBarUI.Energy >= GPC.PunchEnergyConsuption) {
						btnPunch.setUseState (true);
					} else {
						btnPunch.setUseState (false);
					}
					
					if (energyBarUI.Energy >= GPC.KickEnergyConsuption) {
						btnKick.setUseState (true);
					} else {
						btnKick.setUseState (false);
					}
				}
				break;
			case 1:
				if(!GPC.isOpponent(spinner)){
					btnKick.setUseState(false);
					if (energyBarUI.Energy >= GPC.PunchEnergyConsuption) {
						btnPunch.setUseState (true);
					} else {
						btnPunch.setUseState (false);
					}
				}else{
					if (energyBarUI.Energy >= GPC.PunchEnergyConsuption) {
						btnPunch.setUseState (true);
					} else {
						btnPunch.setUseState (false);
					}
					
					if (energyBarUI.Energy >= GPC.KickEnergyConsuption) {
						btnKick.setUseState (true);
					} else {
						btnKick.setUseState (false);
					}
				}
				break;
			default:
				if (energyBarUI.Energy >= GPC.PunchEnergyConsuption) {
					btnPunch.setUseState (true);
				} else {
					btnPunch.setUseState (false);
				}
				
				if (energyBarUI.Energy >= GPC.KickEnergyConsuption) {
					btnKick.setUseState (true);
				} else {
					btnKick.setUseState (false);
				}
				break;
			}
		}else{
			if (energyBarUI.Energy >= GPC.PunchEnergyConsuption){
				Debug.Log("active punch");
				btnPunch.setUseState(true);
			}
			else{
				btnPunch.setUseState(false);
			}
			
			if (energyBarUI.Energy >= GPC.KickEnergyConsuption){
				btnKick.setUseState(true);
			}
			else{
				btnKick.setUseState(false);
			}
		}
	}
	
	/// <summary>
	/// Forces one state on punch, kick and the visible item slots without checking energy;
	/// useAttack passes false to lock the local side until setButtonsVisibility runs again.
	/// </summary>
	public void setButtonsEnabled(bool isEnabled) {
		btnPunch.setUseState(isEnabled);
		btnKick.setUseState(isEnabled);
		
		for (int i = 0; i < btnAttackItems.Length; i++) 
		{
			if (btnAttackItems[i].gameObject.activeSelf) {
				btnAttackItems[i].setUseState(isEnabled);
			}
		}
	}
	
	/// <summary>
	/// Puts the item in the first hidden slot; if every slot is visible the item gets no button.
	/// The new button stays unusable until the next setButtonsVisibility.
	/// </summary>
	public void addButtonUi(SlotItemDO item, int count) {
		for (int i = 0; i < btnAttackItems.Length; i++) 
		{
			if (!btnAttackItems[i].gameObject.activeSelf) 
			{
				btnAttackItems[i].gameObject.SetActive(true);
				btnAttackItems[i].setButtonProperties(item, count);
				btnAttackItems[i].setUseState(false);
				break;
			}
		}
	}
	
	public void removeButtonUi(SlotItemDO item) {
		for (int i = 0; i < btnAttackItems.Length; i++) 
		{
			if (btnAttackItems[i].SlotItem.itemId.Equals(item.itemId)) 
			{
				btnAttackItems[i].gameObject.SetActive(false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Only the first slot whose item has the same itemId gets the new count; if no slot matches,
	/// nothing changes.
	/// </summary>
	public void updateButtonUi(SlotItemDO item, int count) {
		for (int i = 0; i < btnAttackItems.Length; i++) 
		{
			if (btnAttackItems[i].SlotItem.itemId.Equals(item.itemId)) 
			{
				btnAttackItems[i].setCount(count);
				break;
			}
		}
	}
	
	#endregion
	
	//**********************
	
	public void processAttackData(SlotItemDO pItem, int payLine) {
		// Automatic items spend their cost at once, while Quantity and AttackValue items both go
		// to the inventory with their pay line.
		switch (pItem.attackType)
		{
		case GPC.AttackItemType.Automatic:
			energyBarUI.deductEnergy(pItem.energyConsumed);
			// The parse ignores case, but it throws ArgumentException when optionalName names no
			// CAnim value, which ends the call before printInventory.
			GPC.CAnim attackAnim = (GPC.CAnim) Enum.Parse(typeof(GPC.CAnim), pItem.optionalName, true);
			break;
		case GPC.AttackItemType.Quantity:
			inventory.addItem(this, pItem, payLine);
			break;
		case GPC.AttackItemType.AttackValue:
			inventory.addItem(this, pItem, payLine);
			break;
		}
		
		
		inventory.printInventory();
	}
	
	/// <summary>
	/// Punch and kick cost their fixed GPC values; ID_DYNAMIC costs the item's energyConsumed and
	/// also goes through inventory.useItem, so pItem must be non-null only there. An unknown
	/// itemName spends nothing but still locks the local buttons.
	/// </summary>
	public void useAttack(string itemName, SlotItemDO pItem) {
		switch (itemName) 
		{
		case GPC.ID_PUNCH:
			energyBarUI.deductEnergy(GPC.PunchEnergyConsuption);			
			break;
		case GPC.ID_KICK:
			energyBarUI.deductEnergy(GPC.KickEnergyConsuption);
			break;
		case GPC.ID_DYNAMIC:
			energyBarUI.deductEnergy(pItem.energyConsumed);
			inventory.useItem(this, pItem);
			GPC.CAnim attackAnim = (GPC.CAnim) Enum.Parse(typeof(GPC.CAnim), pItem.optionalName, true);
			break;
		}
		
		if (!GPC.isOpponent(spinner)) {
			setButtonsEnabled(false);
		}
	}
	
	/// <summary>
	/// The pay line's usage value is shown as text and added through fillEnergy, which caps at the
	/// maximum: at 90 of 100, a value of 25 leaves 100.
	/// </summary>
	public void processEnergy(SlotItemDO energyItem, int payLine) {
		float energyP = energyItem.getUsageValue(payLine);
		spinner.resultTextAnimator(energyP + " Energy ");		
		energyBarUI.fillEnergy(energyP);
	}

	/// <summary>
	/// fillEnergy caps the sum, so whenever the maximum is below 9999 this leaves the bar exactly
	/// full.
	/// </summary>
	public void fillDebug() {
		energyBarUI.fillEnergy(9999);
	}
	
	#region Bot Actions
	
	/// <summary>
	/// Entry point for the opponent's turn; after game over no move is made and no refresh is
	/// scheduled.
	/// </summary>
	public void botMove(){
		
		if (GPC.isGameOver) 
			return;         //Game is already over don't perform any action.

		// The move stays visible for OPPONENT_VISIBILITY_TIME before the strategy refreshes the
		// other side's buttons by name, so renaming setOpponentButtonVisibility breaks this silently.
		botMoveRandom();
	}
	
	/// <summary>
	/// Lists every affordable move and plays the one with the highest id, so an affordable item
	/// slot beats kick and kick beats punch. With only punch and kick affordable, findMax is 2 and
	/// the bot kicks.
	/// </summary>
	private void botMoveGreedy() {
		
		float energy = energyBarUI.Energy;
		bool isPunchingEnabled = (energy >= GPC.PunchEnergyConsuption);
		bool isKickingEnabled = (energy >= GPC.KickEnergyConsuption);
		bool[] isUsingAttack = new bool[3];
		
		List<DoBotMove> data = new List<DoBotMove>();
		
		// With getGameTutorialShowin false, the bot follows the tutorial script instead: only step
		// 2 attacks, with a punch and a 0.5 second wait, while other steps just refresh after 0.25
		// seconds.
		if(!PreferenceManager.getGameTutorialShowin()){
			float waitTime = 0.25f;
			switch(GPC.TUTORIAL_STEP_NUMBER){
			case 3:
				break;
			case 2:
				OnPunchPressed();
				waitTime = 0.5f;
				break;
			case 1:
				break;
			}			
			Invoke( "setOpponentButtonVisibility", waitTime );
			return;
		}
		
		int noMoveProb = UnityEngine.Random.Range(0, 100);
		
		if (isPunchingEnabled) {
			data.Add( new DoBotMove(DoBotMove.PUNCH) );
		}
		if (isKickingEnabled) {
			data.Add( new DoBotMove(DoBotMove.KICK) );
		}
		for (int i = 0; i < btnAttackItems.Length; i++) {
			if (btnAttackItems[i].gameObject.activeSelf) {
				isUsingAttack[i] = (energy >= btnAttackItems[i].SlotItem.energyConsumed);
				if (isUsingAttack[i]) {
					data.Add( new DoBotMove(DoBotMove.DYNAMIC_START + i) );
				}
			}
		}		
		
		int randomMove = 0;
		if (data.Count > 1) {
			randomMove = UnityEngine.Random.Range(0, (data.Count - 1));
		}
		
		int findMax = 0;
		if (data.Count != 0) {
			for(int i = 0 ; i < data.Count ; i++){
				if (data[i].id > findMax) {
					findMax = data[i].id;
				}
			}
		}
		
		float timeToNextCall = OPPONENT_VISIBILITY_TIME;
		if (findMax == 0) {
			timeToNextCall = OPPONENT_VISIBILITY_TIME/2;
		}
		
		switch (findMax) {
			
		case DoBotMove.PUNCH:
			OnPunchPressed();
			Debug.Log("Bot Punch");
			break;
		case DoBotMove.KICK:
			Debug.Log("Bot Kick");
			OnKickPressed();
			break;
		case DoBotMove.D1:
			OnAttackItemOne();
			Debug.Log("D1");
			break;
		case DoBotMove.D2:
			OnAttackItemTwo();
			Debug.Log("D2");
			break;
		case DoBotMove.D3:
			OnAttackItemThree();
			Debug.Log("D3");
			break;
		default:
			Debug.Log("Bot No Move");
			break;
		}
		
		Invoke( "setOpponentButtonVisibility", timeToNextCall );
	}
	
	/// <summary>
	/// Same as botMoveGreedy, except the item scan stops at the first visible slot the bot cannot
	/// afford and then allows no move at all. With punch affordable and slot 0 visible but too
	/// costly, findMax stays 0 and the bot passes.
	/// </summary>
	private void botMoveIntelligent() {
		
		float energy = energyBarUI.Energy;
		bool isPunchingEnabled = (energy >= GPC.PunchEnergyConsuption);
		bool isKickingEnabled = (energy >= GPC.KickEnergyConsuption);
		bool[] isUsingAttack = new bool[3];
		
		List<DoBotMove> data = new List<DoBotMove>();
		
		if(!PreferenceManager.getGameTutorialShowin()){
			float waitTime = 0.25f;
			switch(GPC.TUTORIAL_STEP_NUMBER){
			case 3:
				break;
			case 2:
				OnPunchPressed();
				waitTime = 0.5f;
				break;
			case 1:
				break;
			}			
			Invoke( "setOpponentButtonVisibility", waitTime );
			return;
		}
		
		int noMoveProb = UnityEngine.Random.Range(0, 100);
		
		if (isPunchingEnabled) {
			data.Add( new DoBotMove(DoBotMove.PUNCH) );
		}
		if (isKickingEnabled) {
			data.Add( new DoBotMove(DoBotMove.KICK) );
		}
		bool isDynamicEnabled = true;
		for (int i = 0; i < btnAttackItems.Length; i++) {
			if (btnAttackItems[i].gameObject.activeSelf) {
				isUsingAttack[i] = (energy >= btnAttackItems[i].SlotItem.energyConsumed);
				if (isUsingAttack[i]) {
					data.Add( new DoBotMove(DoBotMove.DYNAMIC_START + i) );
				}else{
					isDynamicEnabled = false;
					break;
				}
			}
		}		
		
		int randomMove = 0;
		if (data.Count > 1) {
			randomMove = UnityEngine.Random.Range(0, (data.Count - 1));
		}
		
		int findMax = 0;
		if (data.Count != 0 && isDynamicEnabled) {
			for(int i = 0 ; i < data.Count ; i++){
				if (data[i].id > findMax) {
					findMax = data[i].id;
				}
			}
		}
		
		float timeToNextCall = OPPONENT_VISIBILITY_TIME;
		if (findMax == 0) {
			timeToNextCall = OPPONENT_VISIBILITY_TIME/2;
		}
		
		switch (findMax) {
			
		case DoBotMove.PUNCH:
			OnPunchPressed();
			break;
		case DoBotMove.KICK:
			OnKickPressed();
			break;
		case DoBotMove.D1:
			OnAttackItemOne();
			break;
		case DoBotMove.D2:
			OnAttackItemTwo();
			break;
		case DoBotMove.D3:
			OnAttackItemThree();
			break;
		default:
			break;
		}
		
		Invoke( "setOpponentButtonVisibility", timeToNextCall );
	}
	
	/// <summary>
	/// Picks uniformly among the affordable moves plus a NO_MOVE entry, which is added when the
	/// roll is below 75 (75 of the values 0 to 99). With NO_MOVE, PUNCH and KICK listed, each has a
	/// one-in-three chance.
	/// </summary>
	private void botMoveRandom() {
		
		float energy = energyBarUI.Energy;
		bool isPunchingEnabled = (energy >= GPC.PunchEnergyConsuption);
		bool isKickingEnabled = (energy >= GPC.KickEnergyConsuption);
		bool[] isUsingAttack = new bool[3];
		
		List<DoBotMove> data = new List<DoBotMove>();
		
		if(!PreferenceManager.getGameTutorialShowin()){
			float waitTime = 0.25f;
			switch(GPC.TUTORIAL_STEP_NUMBER){
			case 3:
				break;
			case 2:
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "EnemyAttack");
				OnPunchPressed();
				waitTime = 0.5f;
				break;
			case 1:
				break;
			}			
			Invoke( "setOpponentButtonVisibility", waitTime );
			return;
		}
		
		int noMoveProb = UnityEngine.Random.Range(0, 100);
		
		if (noMoveProb < 75) {
			data.Add( new DoBotMove(DoBotMove.NO_MOVE) );
		}
		if (isPunchingEnabled) {
			data.Add( new DoBotMove(DoBotMove.PUNCH) );
		}
		if (isKickingEnabled) {
			data.Add( new DoBotMove(DoBotMove.KICK) );
		}
		for (int i = 0; i < btnAttackItems.Length; i++) {
			if (btnAttackItems[i].gameObject.activeSelf) {
				isUsingAttack[i] = (energy >= btnAttackItems[i].SlotItem.energyConsumed);
				if (isUsingAttack[i]) {
					data.Add( new DoBotMove(DoBotMove.DYNAMIC_START + i) );
				}
			}
		}		
		
		int randomMove = 0;
		if (data.Count > 1) {
			// The int overload of Random.Range excludes its upper bound, so every index from 0 to
			// Count - 1 can be drawn.
			randomMove = UnityEngine.Random.Range(0, data.Count);
		}
		
		int findMove = 0;
		// The list is empty only when the roll skipped NO_MOVE and nothing is affordable; id 0
		// then means no move.
		if (data.Count != 0) {
			findMove = data[randomMove].id;
		}
		
		float timeToNextCall = OPPONENT_VISIBILITY_TIME;
		if (findMove == 0) {
			timeToNextCall = OPPONENT_VISIBILITY_TIME/2;
		}
		
		switch (findMove) {
			
		case DoBotMove.PUNCH:
			OnPunchPressed();
			Debug.Log("Bot Punch");
			break;
		case DoBotMove.KICK:
			Debug.Log("Bot Kick");
			OnKickPressed();
			break;
		case DoBotMove.D1:
			OnAttackItemOne();
			Debug.Log("D1");
			break;
		case DoBotMove.D2:
			OnAttackItemTwo();
			Debug.Log("D2");
			break;
		case DoBotMove.D3:
			OnAttackItemThree();
			Debug.Log("D3");
			break;
		default:
			Debug.Log("Bot No Move");
			break;
		}
		
		Invoke( "setOpponentButtonVisibility", timeToNextCall );
	}
	
	/// <summary>
	/// Reached by name through Invoke after the bot's delay; it refreshes the other spinner's
	/// buttons from that side's current energy.
	/// </summary>
	private void setOpponentButtonVisibility() {
		spinner.opponentSpinner.energyBarHandler.setButtonsVisibility();
	}
	
	#endregion
}

#region Helper Class

/// <summary>
/// A candidate bot move; the greedy and intelligent strategies also use its id as a priority.
/// </summary>
public class DoBotMove {
	
	//Static Values
	public const int NO_MOVE						= 0;
	public const int PUNCH						    = 1;
	public const int KICK 							= 2;
	/// <summary>
	/// Item slot i maps to DYNAMIC_START + i, so slots 0, 1 and 2 become D1, D2 and D3 (ids 3, 4
	/// and 5).
	/// </summary>
	public const int DYNAMIC_START					= 3;
	public const int D1								= 3;
	public const int D2                             = 4;
	public const int D3                             = 5;
	
	//-----
	public int id;
	public DoBotMove(int pId) {
		id = pId;
	}
	
}

#endregion
