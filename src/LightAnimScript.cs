/*
 * Animates the board lights as a set: Awake collects child animators named 0, 1, 2 and so on, and
 * playAnimation starts one looping coroutine chosen by AnimationType, remembering its name so
 * stopCurrentAnim can stop it by string. Each routine plays a light's clip and pulses its scale
 * with LeanTween. Unless scriptControlled is set, enabling and disabling the object starts and
 * stops the inspector-chosen animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// class to animate the lights around the board.
// can create various different animating effects.
public class LightAnimScript : MonoBehaviour
{
	public float ANIM_TIME = 0.1f;
	private const int LIGHT_ON_ID = 1;
	private const int LIGHT_OFF_ID = 2;
	
	public GameObject lightParent;
	public AnimationType currentAnim;

	private List<tk2dSpriteAnimator> lightList;
	
	[Range(1f, 2f)]
	public float tweenScale;


	public bool scriptControlled; // determines whether script will control the animation playing
	

	private string currentAnimName; // used to track the current animation playing, and remove it via StopCoroutine(currentAnimName)

	private void Awake()
	{
		saveLights();
		
		if(!scriptControlled)
		{
			playAnimation(currentAnim, 1f);
		}
	}
	
	private void OnEnable()
	{
		if(!scriptControlled)
		{
			// Awake has already started it on the first activation.
			stopCurrentAnim();
			playAnimation(currentAnim, 1f);	
		}
	}
	
	private void OnDisable()
	{
		if(!scriptControlled)
		{
			stopCurrentAnim();
		}
	}



	public void playAnimation(AnimationType pAnim, float speedMultiplier)
	{
		// Divides the step delay, so calls accumulate: two calls with multiplier 2 turn 0.1 into
		// 0.025 seconds.
		ANIM_TIME /= speedMultiplier;
		
		currentAnim = pAnim;
		
		switch(currentAnim)
		{
		case AnimationType.Sequential :		
			StartCoroutine("sequentialRoutine");
			currentAnimName = "sequentialRoutine";
			break;
		case AnimationType.Blink :	
			StartCoroutine("blinkRoutine");		
			currentAnimName = "blinkRoutine";
			break;
		case AnimationType.Rand0m :	
			StartCoroutine("randomRoutine");
			currentAnimName = "randomRoutine";
			break;
		}
	}
	
	public void stopCurrentAnim()
	{
		StopCoroutine(currentAnimName);
	}


	
	private void saveLights()
	{
		lightList = new List<tk2dSpriteAnimator>();
		
		// Children are looked up by their index as name, so they must be named 0 to childCount
		// minus one.
		for(int c = 0; c < lightParent.transform.childCount; c++)
		{
			GameObject go = lightParent.transform.FindChild(c.ToString()).gameObject;
			lightList.Add(go.GetComponent<tk2dSpriteAnimator>());
		}
	}
	
	
	private IEnumerator sequentialRoutine()
	{
		yield return new WaitForSeconds(2f);
		
		int counter = 0;
		
		while(true)
		{
			lightList[counter].Play();
			tweenLight(lightList[counter].gameObject);
			yield return new WaitForSeconds(ANIM_TIME);
			
			counter++;
						
			// Wraps to the first light, giving an endless chase around the board.
			if(counter == lightList.Count)
			{
				counter = 0;
			}
		}
	}
	
	private IEnumerator blinkRoutine()
	{
		yield return new WaitForSeconds(2f);
		
		int counter = 0;
		 
		while(true)
		{
			counter = 0;
			// All lights fire in the same frame, then the routine waits one step.
			while(counter < lightList.Count)
			{
				lightList[counter].Play();
				tweenLight(lightList[counter].gameObject);
				
				counter ++;
			}
			yield return new WaitForSeconds(ANIM_TIME);
		}
	}

	
	private IEnumerator randomRoutine()
	{
		// Random.Range with int bounds excludes the maximum, so rand is always a valid index.
		int rand = Random.Range(0, lightList.Count);
		
		while(true)
		{
			lightList[rand].Play();
			tweenLight(lightList[rand].gameObject);
			
			yield return new WaitForSeconds(ANIM_TIME);
			rand = Random.Range(0, lightList.Count);
		}
	}

	
	private void setLightOn(tk2dSprite sprite, bool isOn)
	{
		sprite.spriteId = (isOn ? LIGHT_ON_ID : LIGHT_OFF_ID);
	}
	
	
	public void tweenLight(GameObject go)
	{
		// Scales up to tweenScale over half a second, then ping-pongs back.
		LeanTween.scale(go, new Vector3(tweenScale,tweenScale,tweenScale), 0.5f).setRepeat(2).setLoopPingPong();
	}


	public enum AnimationType
	{
		Sequential,
		Blink,
		Rand0m
	}
}
