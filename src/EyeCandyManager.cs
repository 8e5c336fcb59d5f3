/*
 * Plays the fight's visual effects through the static Instance set in Awake. Pow and text effects
 * are spawned one at a time in coroutines, and it also throws items, flashes the screen, and plays
 * ball, six and out animations with LeanTween. Effects are mirrored or routed by side, using
 * GPC.isOpponent or an isLocal flag. Several sequences chain through LeanTween completion
 * callbacks, each hiding its object at the end. The isFlashing flag keeps playFlash from starting
 * while a flash is fading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EyeCandyManager : MonoBehaviour {

	protected const float SIX_ANIM_TIME = 0.25f;
	protected const float MISS_ANIM_TIME = 0.5f;
	protected const float OUT_SCALE_TIME = 0.5f;
	protected const float SIX_SCALE_TIME = 0.5f;

	//****
	
	public PowAnimScript powPrefab;
	public Transform[] powTransforms;
	public int powPoolSize;
	public float powDelay;
	
	//****
	
	public TextEffectScript txtPrefab;
	public Transform[] txtTransforms;
	public int txtPoolSize;
	public float txtDelay;
	
	//****
	
	public ThrowItemScript throwItemPrefab;
	public Transform start, end;
	public int tiPoolSize;
	
	//****
	
	public GameObject flash;
	public GameObject sixBall;
	
	//****

	protected bool isFlashing;

	//***************************
	
	public GameObject localBall;
	public GameObject opBall;
	public BallAnimationScript playerBallScript;
	public BallAnimationScript opBallScript;
	public GameObject playerSixerSprite;
	public GameObject opponentSixerSprite;
	public GameObject[] outSprites;
	private Vector3 startPos;
	/// <summary>
	/// Local target of the six ball's fly-out; the ball's own start position is saved in startPos
	/// and restored after each fly-out.
	/// </summary>
	private Vector3 BALL_OUT_POSITION = new Vector3(400, 150, -51);
	
	//*******************************
	
	public static EyeCandyManager Instance { get; private set; }
	
	private void Awake() {
		// Each Awake overwrites Instance, so callers reach the manager that woke most recently.
		Instance = this;
		
		powPrefab.CreatePool(powPoolSize);
	}
	
	//Creates Power Animation coroutine
	public void playPowAnimation(int quantity, Color pColor, SpinnerScript spinner) {
		StartCoroutine(powRoutine(quantity, pColor, spinner) );
	}
	
	/// <summary>
	/// Spawns one pow per step at powTransforms[i], so quantity cannot exceed that array's length.
	/// x is negated for the opponent, and powDelay seconds pass between spawns.
	/// </summary>
	private IEnumerator powRoutine(int pQuantity, Color pColor, SpinnerScript spinner) {
		for (int i = 0; i < pQuantity; i++) {
			Vector3 pos = powTransforms[i].position;
			pos.x = pos.x * (GPC.isOpponent(spinner) ? -1 :1);
			PowAnimScript pow = powPrefab.Spawn( pos);
			pow.animate(pColor);
			yield return new WaitForSeconds(powDelay);
		}
	}
	
	public void playTextAnimation(string txt, int quantity, Color pColor, SpinnerScript spinner) {
		StartCoroutine( txtRoutine(txt, quantity, pColor, spinner) );
	}
	
	private IEnumerator txtRoutine(string txt, int pQuantity, Color pColor, SpinnerScript spinner) {
		for (int i = 0; i < pQuantity; i++) {
			Vector3 pos = txtTransforms[i].position;
			// The mirroring is the reverse of powRoutine: text positions are negated for the
			// player side and kept for the opponent.
			pos.x = pos.x * (GPC.isOpponent(spinner) ? 1 : -1);
			TextEffectScript txtEffect = txtPrefab.Spawn(pos);
			txtEffect.animate(txt, pColor);
			yield return new WaitForSeconds(txtDelay);
		}
	}
	
	//***********************************
	
	public void throwItem(string itemId, SpinnerScript spinner) {
		// Both sides spawn at start; the player's item flies from start to end with -1, and the
		// opponent's from end to start with 1.
		ThrowItemScript throwItem = throwItemPrefab.Spawn( start.position );
		if (!GPC.isOpponent(spinner)) {							//Player
			throwItem.throwItem(itemId, start.position, end.position, -1);
		} else {												//Opponent
			throwItem.throwItem(itemId, end.position, start.position, 1);
		}
	}
	
	public void playFlash(Color pColor) {
		// While a flash is fading, later calls do nothing until OnFlashComplete clears the flag.
		// Setting the color also replaces the alpha that the last fade left at 0 with pColor's
		// alpha.
		if (isFlashing) {
			return;
		}
		
		flash.SetActive(true);
		this.isFlashing = true;
		
		flash.GetComponent<SpriteRenderer>().color = pColor;
		LeanTween.alpha(flash, 0, SIX_ANIM_TIME).setOnComplete(OnFlashComplete);
	}
	
	private void OnFlashComplete() {
		isFlashing = false;
		flash.SetActive(false);
	}
	
	/// <summary>
	/// First step of a three-step chain: a white flash, then OnSixAnimComplete flies the ball out,
	/// then OnSixMoveComplete pops the sixer sprite. It does not check isFlashing, so it starts
	/// even while a flash is fading.
	/// </summary>
	public void playSixAnim() {
		SoundManager.Instance.playNormalSound("six", 0.2f);
		flash.SetActive(true);
		this.isFlashing = true;
		
		flash.GetComponent<SpriteRenderer>().color = Color.white;
		LeanTween.alpha(flash, 0, SIX_ANIM_TIME).setOnComplete(OnSixAnimComplete);
	}
	
	private void OnSixAnimComplete() {
		isFlashing = false;
		flash.SetActive(false);
		sixBall.SetActive(true);
		sixBall.transform.localScale = Vector3.zero;
		// The position is captured just before the move so OnSixMoveComplete can put the ball back
		// for the next six.
		startPos = sixBall.transform.localPosition;
		LeanTween.moveLocal(sixBall, BALL_OUT_POSITION , SIX_ANIM_TIME).setOnComplete(OnSixMoveComplete);
		LeanTween.scale(sixBall, Vector3.one,  SIX_ANIM_TIME);		
	}

	private void OnSixMoveComplete() {
		sixBall.SetActive(false);
		sixBall.transform.localPosition = startPos;
		playerSixerSprite.SetActive(true);
		playerSixerSprite.transform.localScale = Vector3.zero;

		// setRepeat(2) with ping-pong grows the sprite and shrinks it back before the callback
		// hides it.
		LeanTween.scale(playerSixerSprite, Vector3.one, SIX_SCALE_TIME).setEase(LeanTweenType.easeOutBack).setRepeat(2).setLoopPingPong().setOnComplete( ()=>{
			playerSixerSprite.SetActive(false);
		});
	}
	
	//**************************
	
	public void playMissAnimation(bool isLocal) {
		// Each miss resets its ball to full size at its origin, shrinks it while moving it to a
		// fixed offset over 0.5 seconds, and hides it on completion.
		if (isLocal) {
			localBall.SetActive(true);
			localBall.transform.localScale = Vector3.one;
			localBall.transform.localPosition = Vector3.zero;
			LeanTween.scale(localBall, Vector3.zero, MISS_ANIM_TIME);
			LeanTween.moveLocal(localBall, new Vector3(-80, 80,0), MISS_ANIM_TIME).setOnComplete(OnLocalAnimComplete);			
		} else {
			opBall.SetActive(true);
			opBall.transform.localScale = Vector3.one;
			opBall.transform.localPosition = Vector3.zero;
			LeanTween.scale(opBall, Vector3.zero, MISS_ANIM_TIME);		
			LeanTween.moveLocal(opBall, new Vector3(20, 80, 0), MISS_ANIM_TIME).setOnComplete(OnOpAnimComplete);
		}
	}
	
	private void OnLocalAnimComplete() {
		localBall.SetActive(false);
	}
	
	private void OnOpAnimComplete() {
		opBall.SetActive(false);
	}
	
	public void playShotAnimation(bool isLocal) {
		if (isLocal) {
			playerBallScript.playAnimation(BallAnimationScript.BAnim.Shot);
		} else {
			opBallScript.playAnimation(BallAnimationScript.BAnim.Shot);
		}
	}
	
	public void playBeatAnimation(bool isLocal) {
		if (isLocal) {
			playerBallScript.playAnimation(BallAnimationScript.BAnim.Beat);
		} else {
			opBallScript.playAnimation(BallAnimationScript.BAnim.Beat);
		}
	}
	
	//**************************	
	public void outAnimation(bool isLocal) {
		SoundManager.Instance.playNormalSound("out", 0.2f);
		// outSprites[0] belongs to the local side and outSprites[1] to the opponent; the pop
		// starts after a one-second delay.
		if (isLocal) {
			outSprites[0].SetActive(true);
			outSprites[0].transform.localScale = Vector3.zero;
			LeanTween.scale(outSprites[0], Vector3.one, OUT_SCALE_TIME).setDelay(1).setRepeat(2).setLoopPingPong().setEase(LeanTweenType.easeOutBack)
				.setOnComplete(()=>{
					outSprites[0].SetActive(false);
				});
			
		} else {
			outSprites[1].SetActive(true);
			outSprites[1].transform.localScale = Vector3.zero;
			LeanTween.scale(outSprites[1], Vector3.one, OUT_SCALE_TIME).setDelay(1).setRepeat(2).setLoopPingPong().setEase(LeanTweenType.easeOutBack)
				.setOnComplete(()=>{
					outSprites[1].SetActive(false);
				});
		}
	}
	
	/// <summary>
	/// Unlike playSixAnim, the opponent's six shows only the sprite pop, with no flash or ball
	/// flight.
	/// </summary>
	public void opponentSix() {
		SoundManager.Instance.playNormalSound("six", 0.2f);
		opponentSixerSprite.SetActive(true);
		opponentSixerSprite.transform.localScale = Vector3.zero;
		LeanTween.scale(opponentSixerSprite, Vector3.one, SIX_SCALE_TIME).setEase(LeanTweenType.easeOutBack).setRepeat(2).setLoopPingPong().setOnComplete(()=>{
			opponentSixerSprite.SetActive(false);
		});
	}

}
