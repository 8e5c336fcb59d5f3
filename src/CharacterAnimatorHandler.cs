/*
 * Picks one character's sprite animator by child name, then plays clips named after enum values on
 * it.
 */
using UnityEngine;

public class CharacterAnimatorHandler : MonoBehaviour 
{
	private tk2dSpriteAnimator currentAnimator;
	public GameObject characterAnimatorParent;
	
	void Start () 
	{
	
	}
	
	public void setCharacterAnimator(string charId)
	{
		// Must run before playAnimation, which uses currentAnimator.
		currentAnimator = characterAnimatorParent.transform.FindChild(charId).GetComponent<tk2dSpriteAnimator>();
	}
	
	// use enum CAnim instead of string or else error
	public void playAnimation(GPC.CAnim animState)
	{
		currentAnimator.Play(animState.ToString());
	}
	
	
}
