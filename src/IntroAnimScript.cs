/*
 * Runs a get-ready countdown after one second: each intro sprite in turn is shown, beeps and
 * scales up, then the object hides itself.
 */
using UnityEngine;
using System.Collections;

// class to animate the little to start/get ready animation.
public class IntroAnimScript : MonoBehaviour 
{
	private const float ANIM_TIME = 0.65f;
	
	public TextMesh txtCounter;

	public GameObject[] introSprites;
	private GameObject currentSprite;
	
	void Start () 
	{
		StartCoroutine(animRoutine());
		
	}
	
	
	private IEnumerator animRoutine()
	{
		yield return new WaitForSeconds(1f);
		int counter = 0;

		currentSprite = introSprites[counter];	
		currentSprite.SetActive(true);
		
		// Post-increment: with three sprites the body sees counter 1, 2, 3, so only the last pass
		// plays the end beep and skips the swap.
		while(counter++ < introSprites.Length)
		{
			string sound = "countdownbeep" + (counter != introSprites.Length ? string.Empty : "end");
			SoundManager.Instance.playNormalSound(sound, 0f);
			
			LeanTween.scale(currentSprite, Vector3.one, ANIM_TIME).setEase(LeanTweenType.easeOutBack);
			yield return new WaitForSeconds(ANIM_TIME);
			
			if(counter != introSprites.Length )
			{
				currentSprite.SetActive(false);
				currentSprite = introSprites[counter];
				currentSprite.SetActive(true);
			}		
		}

		gameObject.SetActive(false);
	}
}
