/*
 * Holds one fighter's energy, starting at zero and bounded above by a maximum, and redraws the bar
 * and its label after every change; fills are capped at the maximum, while deductions are applied
 * as given.
 */
using UnityEngine;

public class EnergyBarScript : MonoBehaviour {

	private const float BAR_TWEEN_TIME = 0.15f;
	
	public GameObject bar;
	public TextMesh txtVal;
	
	private float maxEnergy;
	private float currentEnergy;
	
	private bool isTweening;
	
	//**********************
	
	private void Awake() {
		
	}
	
	public void setEnergyBar(float pMaxEnergy) {
		currentEnergy = 0;
		maxEnergy = pMaxEnergy;
		updateUI();
	}
	
	public void fillEnergy(float pEnergy) {
		currentEnergy += pEnergy;
		if ( currentEnergy > maxEnergy ) {
			currentEnergy = maxEnergy;
		}
		
		updateUI();
	}
	
	public void deductEnergy(float pEnergy) {
		currentEnergy -= pEnergy;
		
		updateUI();
	}
	
	//**********************
	
	private void updateUI() {
		// The bar's width is the fraction of the maximum, tweened over 0.15 seconds: 30 of 100
		// scales the bar to 0.3 and shows "30/100".
		float newScale = (currentEnergy / maxEnergy);
		LeanTween.scaleX(bar, newScale, BAR_TWEEN_TIME);
		
		txtVal.text = currentEnergy + "/" + maxEnergy;
	}
	
	private void OnScaleFinished() {
		isTweening = false;
	}
	
	//---
	
	public float Energy {
		get {
			return currentEnergy;
		}
	}

}
