/*
 * Sets up LeanTween with room for 800 tweens on Awake, and holds a coroutine that stops the light
 * script's current animation and restarts it as sequential.
 */
using UnityEngine;
using System.Collections;

public class GameplayLightManager : MonoBehaviour 
{		
	private const float INITIAL_DELAY = 0.1f;
	private const float RANDOM_ANIM_TIME = 0f;
	
	public LightAnimScript lightScript;

	private void Awake()
	{
		LeanTween.init(800);
	}
	
	private IEnumerator lightRoutine()
	{
		yield return new WaitForSeconds(RANDOM_ANIM_TIME);
		lightScript.stopCurrentAnim();
		lightScript.playAnimation(LightAnimScript.AnimationType.Sequential, 1f);
			
	}
}
