/*
 * Drives one fighter's on-screen presence. setCharacter picks and activates the character and
 * avatar objects by id, starts an idle pulse, and hands the id to animatorHandler; playAnimation
 * forwards a few non-attack states. The attack coroutines take one of two shapes. Melee ones run
 * the character to oX, play the animation on arrival, apply damage through the stored spinner and
 * run back to startX. Ranged ones play the animation in place, may launch a thrown item, and apply
 * damage after a fixed delay. spinner and currentCharacter are set only by setCharacter, so it
 * must run before any routine.
 */
using UnityEngine;
using System.Collections;

public class CharacterHandler : MonoBehaviour
{
    /// <summary>
    /// Pulse factor for the idle breathing tween: x and y grow by 2 percent while z stays at 1.
    /// </summary>
    private const float SCALE_VAL = 1.02f;
    private const float ANIM_TIME = 0.5f;
    private const float MOVE_TIME = 0.5f;
    /// <summary>
    /// Extra pause after a melee hit before the run back; with the 0.7 s hit wait this makes the
    /// return start 0.9 s after the routine begins.
    /// </summary>
    private const float MOVE_ANIM_OFFSET = 0.2f;
    private const float M4_REVOLVER_ANIM_OFFSET = 0.1f;
    private const float THROW_ANIM_OFFSET = 0.3f;
    private const float KNIFE_ANIM_OFFSET = 0.25f;
    /// <summary>
    /// Chainsaw hold time at the target, much longer than MOVE_ANIM_OFFSET, so the sawing animation
    /// can play before the character returns.
    /// </summary>
    private const float CHAINSAW_ANIM_OFFSET = 1f;

    public GameObject characterParent;
    public CharacterAnimatorHandler animatorHandler;

    private GameObject currentCharacter;
    /// <summary>
    /// Target of the ping-pong scale tween; LeanTween alternates between the object's scale and
    /// this value every ANIM_TIME.
    /// </summary>
    private Vector3 ANIM_SCALE = new Vector3(SCALE_VAL, SCALE_VAL, 1f);
    public Transform opponentPos;

    /// <summary>
    /// Home and target local x positions for the melee run. Melee routines move to oX and come back
    /// to startX.
    /// </summary>
    private float startX;
    private float oX;
    private SpinnerScript spinner;


    public GameObject avatarParent;
    private void Awake() {
    }

    public GameObject CurrentCharacter
    {
        get { return currentCharacter; }
    }
    

	public void setCharacter(SpinnerScript pSpinner, string characterId)
    {
        spinner = pSpinner;
        // characterId must name a direct child of characterParent. If FindChild finds nothing it
        // returns null, and reading gameObject then throws.
        currentCharacter = characterParent.transform.FindChild(characterId).gameObject;
        currentCharacter.SetActive(true);
        
        // The avatar is optional; when it is present, it must also have a child with the same id.
        if(avatarParent != null) {
            avatarParent.transform.FindChild(characterId).gameObject.SetActive(true);
        }
        // Loops for as long as the tween lives, giving the selected character a constant idle
        // pulse.
        LeanTween.scale(currentCharacter, ANIM_SCALE, ANIM_TIME).setLoopPingPong();
        
        animatorHandler.setCharacterAnimator(characterId);
    }
	
	/// <summary>
	/// Only Tip and Six reach the animator. Idle, and any state not listed, does nothing.
	/// </summary>
	public void playAnimation(GPC.CAnim animState, bool isLocal)
    {
        switch(animState) {
            
            case GPC.CAnim.Idle:
                break;
            case GPC.CAnim.Tip:
                animatorHandler.playAnimation(animState);
                break;
            case GPC.CAnim.Six:
                animatorHandler.playAnimation(animState);
                // isLocal picks which side's six celebration EyeCandyManager shows.
                if(isLocal) {
                    EyeCandyManager.Instance.playSixAnim();
                } 
                else {
                    EyeCandyManager.Instance.opponentSix();
                }
                break;
        }
	}


    /// <summary>
    /// Melee shape, timed from the start: the run to oX takes 0.5 s and the punch animation starts
    /// on arrival. The hit lands at 0.7 s and the run back starts at 0.9 s, finishing at 1.4 s.
    /// Damage comes from the spinner's character stats, not from a parameter.
    /// </summary>
    IEnumerator punchRoutine(GPC.CAnim animState)
    {
        SoundManager.Instance.playNormalSound("running", 0f);

        LeanTween.moveLocalX(currentCharacter, oX, ANIM_TIME).setOnComplete(()=> {
            animatorHandler.playAnimation(animState);
        });
        // A fixed 0.7 s rather than ANIM_TIME, so the hit lands 0.2 s into the attack animation
        // instead of at arrival.
        yield return new WaitForSeconds(0.7f);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);
        spinner.setOpponentDamage(spinner.Character.PunchDamage);
        yield return new WaitForSeconds(MOVE_ANIM_OFFSET);
        LeanTween.moveLocalX(currentCharacter, startX, MOVE_TIME);
    }

    /// <summary>
    /// Same timing as punchRoutine, but it uses the character's KickDamage.
    /// </summary>
    IEnumerator kickRoutine(GPC.CAnim animState)
    {
        SoundManager.Instance.playNormalSound("running", 0f);
        
        LeanTween.moveLocalX(currentCharacter, oX, ANIM_TIME).setOnComplete(() => {
            animatorHandler.playAnimation(animState);
        });
        yield return new WaitForSeconds(0.7f);
        
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);
        spinner.setOpponentDamage(spinner.Character.KickDamage);
        yield return new WaitForSeconds(MOVE_ANIM_OFFSET);
        LeanTween.moveLocalX(currentCharacter, startX, MOVE_TIME);
    }

    /// <summary>
    /// Fired in place with no movement. Damage and the grey pow effect come 0.6 s after the
    /// animation and shot sound start.
    /// </summary>
    IEnumerator revolverRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);

        yield return new WaitForSeconds(ANIM_TIME + M4_REVOLVER_ANIM_OFFSET);
        
        EyeCandyManager.Instance.playPowAnimation(1, Color.gray, spinner);
        
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Unlike revolverRoutine, the pow effect, drawn with 2 as its first argument, starts at once
    /// with the animation. Only the damage is held back by 0.6 s.
    /// </summary>
    IEnumerator m4Routine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);
        EyeCandyManager.Instance.playPowAnimation(2, Color.red, spinner);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);

        yield return new WaitForSeconds(ANIM_TIME + M4_REVOLVER_ANIM_OFFSET);
        
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Melee timing as in punchRoutine, with caller-supplied damage and a yellow pow.
    /// </summary>
    IEnumerator baseballRoutine(GPC.CAnim animState, float pDamage)
    {
        SoundManager.Instance.playNormalSound("running", 0f);

        LeanTween.moveLocalX(currentCharacter, oX, ANIM_TIME).setOnComplete(() => {
            animatorHandler.playAnimation(animState);
        });
        yield return new WaitForSeconds(0.7f);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        EyeCandyManager.Instance.playPowAnimation(1, Color.yellow, spinner);
        spinner.setOpponentDamage(pDamage);
        yield return new WaitForSeconds(MOVE_ANIM_OFFSET);
        LeanTween.moveLocalX(currentCharacter, startX, MOVE_TIME);
    }

    /// <summary>
    /// Same shape and timing as baseballRoutine; only the animation state differs.
    /// </summary>
    IEnumerator knuckleRoutine(GPC.CAnim animState, float pDamage)
    {
        SoundManager.Instance.playNormalSound("running", 0f);

        LeanTween.moveLocalX(currentCharacter, oX, ANIM_TIME).setOnComplete(() => {
            animatorHandler.playAnimation(animState);
        });
        yield return new WaitForSeconds(0.7f);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        EyeCandyManager.Instance.playPowAnimation(1, Color.yellow, spinner);
        spinner.setOpponentDamage(pDamage);
        yield return new WaitForSeconds(MOVE_ANIM_OFFSET);
        LeanTween.moveLocalX(currentCharacter, startX, MOVE_TIME);
    }

    /// <summary>
    /// Throw shape: the animation and thrown item start together, and the impact effect, sound and
    /// damage follow after THROW_ANIM_OFFSET (0.3 s). The item name comes from animState itself,
    /// unlike the other throw routines, which name a fixed state.
    /// </summary>
    IEnumerator grenadeRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        EyeCandyManager.Instance.throwItem(animState.ToString(), spinner);
        yield return new WaitForSeconds(THROW_ANIM_OFFSET);
        
        EyeCandyManager.Instance.playPowAnimation(3, Color.yellow, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }
    
    /// <summary>
    /// Close-range stab without movement: the hit lands 0.25 s after the animation starts.
    /// </summary>
    IEnumerator knifeRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        yield return new WaitForSeconds(KNIFE_ANIM_OFFSET);
        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    IEnumerator brickRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        // The thrown sprite is always the Brick item, whatever animState is passed.
        EyeCandyManager.Instance.throwItem(GPC.CAnim.Brick.ToString(), spinner);
        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Same throw timing as brickRoutine, with the Axe item.
    /// </summary>
    IEnumerator axeRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        EyeCandyManager.Instance.throwItem(GPC.CAnim.Axe.ToString(), spinner);
        yield return new WaitForSeconds(THROW_ANIM_OFFSET);
        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);

        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Same throw timing, with the Helmet item and a blue impact.
    /// </summary>
    IEnumerator helmetRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        EyeCandyManager.Instance.throwItem(GPC.CAnim.Helmet.ToString(), spinner);
        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(1, Color.blue, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Same throw timing, with the Shuriken item and a grey impact.
    /// </summary>
    IEnumerator shurikenRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        EyeCandyManager.Instance.throwItem(GPC.CAnim.Shuriken.ToString(), spinner);
        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(1, Color.gray, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// No thrown item is launched. After 0.3 s the impact effect is drawn with 4 as its first
    /// argument and damage is applied.
    /// </summary>
    IEnumerator molotovRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(4, Color.yellow, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Same as molotovRoutine except for the red impact colour.
    /// </summary>
    IEnumerator dynamiteRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(4, Color.red, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Melee variant whose hit lands exactly on arrival (wait equals ANIM_TIME). It then stays for
    /// CHAINSAW_ANIM_OFFSET, so the return starts at 1.5 s and ends at 2.0 s.
    /// </summary>
    IEnumerator chainsawRoutine(GPC.CAnim animState, float pDamage)
    {
        SoundManager.Instance.playNormalSound("running", 0f);

        LeanTween.moveLocalX(currentCharacter, oX, ANIM_TIME).setOnComplete(() => {
            animatorHandler.playAnimation(animState);
        });
        yield return new WaitForSeconds(ANIM_TIME);

        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);

        yield return new WaitForSeconds(CHAINSAW_ANIM_OFFSET);
        LeanTween.moveLocalX(currentCharacter, startX, MOVE_TIME);

    }

    IEnumerator hockeyRoutine(GPC.CAnim animState, float pDamage)
    {
        // Reuses the Grenade throwing animation while the launched item is the Hockey sprite. The
        // sound still uses animState's name.
        animatorHandler.playAnimation(GPC.CAnim.Grenade);
        EyeCandyManager.Instance.throwItem(GPC.CAnim.Hockey.ToString(), spinner);

        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(1, Color.yellow, spinner);
        
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

    /// <summary>
    /// Melee timing as in punchRoutine. Here the pow effect starts before the sound.
    /// </summary>
    IEnumerator hammerRoutine(GPC.CAnim animState, float pDamage)
    {
        SoundManager.Instance.playNormalSound("running", 0f);

        LeanTween.moveLocalX(currentCharacter, oX, ANIM_TIME).setOnComplete(() => {
            animatorHandler.playAnimation(animState);
        });
        yield return new WaitForSeconds(0.7f);

        EyeCandyManager.Instance.playPowAnimation(1, Color.yellow, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);

        spinner.setOpponentDamage(pDamage);
        yield return new WaitForSeconds(MOVE_ANIM_OFFSET);
        LeanTween.moveLocalX(currentCharacter, startX, MOVE_TIME);
    }

    /// <summary>
    /// Same timing as the molotov and dynamite routines, but the impact effect is drawn with 1 in
    /// red.
    /// </summary>
    IEnumerator crossbowRoutine(GPC.CAnim animState, float pDamage)
    {
        animatorHandler.playAnimation(animState);

        yield return new WaitForSeconds(THROW_ANIM_OFFSET);

        EyeCandyManager.Instance.playPowAnimation(1, Color.red, spinner);
        SoundManager.Instance.playattackSound(animState.ToString(), 0f);
        spinner.setOpponentDamage(pDamage);
    }

}
