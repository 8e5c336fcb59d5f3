/*
 * Runs the gameplay tutorial overlay as a chain of UI-triggered steps. showTutorial resets the
 * analytics flow and pops in the intro; introContinue then sets the spin dialog and shows the spin
 * prompt. Each explanation screen pops in with a pulsing button and arrow. Its continue handler
 * hides the screen, stops the pulse, restores Time.timeScale to 1 and, two seconds later, shows
 * the spin prompt again. Every step appends a named event to GAEventLogger.GameplayTutorialFlow,
 * so the order of calls determines the logged flow.
 */
using UnityEngine;

public class GameplayTutorialScript : MonoBehaviour 
{
	public SlotsGameplayScript gameplayScript;

	public tk2dUIItem btnSpin;
	public tk2dUIItem btnPunch;
	public tk2dUIItem btnKick;
	public tk2dUIItem btnBaseball;

	public GameObject introScreen;
	public GameObject spinArrow;

	public GameObject punchScreen;
	public GameObject punchArrow;

	public GameObject kickScreen;
	public GameObject kickArrow;

	public GameObject bballScreen;
	public GameObject bballArrow;

	public GameObject spinDialog;
	public TextMesh txtSpinHeading;
	public TextMesh txtSpinMessage;

	public GameObject completeScreen;
	
	
	void Start () 
	{

	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a single handler attached across
	/// repeated enables.
	/// </summary>
	void OnEnable()
	{
		btnSpin.OnClick += OnSpinClicked;
	}
	
	void OnDisable()
	{
		btnSpin.OnClick -= OnSpinClicked;
	}
	
	public void showTutorial()
	{
		Debug.Log("showTutorial");
		GAEventLogger.ResetEventFlow(ref GAEventLogger.GameplayTutorialFlow);
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "TutorialStart");
		
		// Starting from zero scale lets the tween grow the screen; easeOutBack overshoots
		// slightly, and the tween starts after a 0.5 s delay.
		introScreen.transform.localScale = Vector3.zero;
		introScreen.SetActive(true);
		LeanTween.scale(introScreen, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
	}
	
	public void introContinue()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "TutorialStartContinue");
		Debug.Log("introContinue");
		introScreen.SetActive(false);
		
		setSpinDetail("Bowl", "Let the Bowling begin!");
		showSpinArrow();
	}
	
	public void showPunchScreen()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "RunDialog");
		Debug.Log("showPunchScreen");
		punchScreen.transform.localScale = Vector3.zero;
		punchScreen.SetActive(true);
		punchArrow.SetActive(true);
		
		// The screen pops to full size, while the button and arrow keep pulsing until
		// cancelAnimAndResetScale stops them.
		Methods.scalePopUp(punchScreen, 1.0f, 0.25f, null);
		Methods.scaleUpDownContinuous(btnPunch.gameObject, 1.75f, 0.25f ,null);
		Methods.scaleUpDownContinuous(punchArrow, 1.2f, 0.25f ,null);
	}
	
	public void showKickScreen()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "OutDialog");
		Debug.Log("showKickScreen");
		kickScreen.transform.localScale = Vector3.zero;
		kickScreen.SetActive(true);
		kickArrow.SetActive(true);
		
		Methods.scalePopUp(kickScreen, 1.0f, 0.25f, null);
		Methods.scaleUpDownContinuous(btnKick.gameObject, 1.75f, 0.25f ,null);
		Methods.scaleUpDownContinuous(kickArrow, 1.2f, 0.25f);
	}
	
	public void showBaseballScreen()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "ConfidenceDialog");
		Debug.Log("showBaseballScreen");
		
		bballScreen.transform.localScale = Vector3.zero;
		bballScreen.SetActive(true);
		bballArrow.SetActive(true);

		Methods.scalePopUp(bballScreen, 1.0f, 0.25f);
		Methods.scaleUpDownContinuous(btnBaseball.gameObject, 1.75f, 0.25f);
		Methods.scaleUpDownContinuous(bballArrow, 1.2f, 0.25f);
	}

	public void OnSpinClicked()
	{
		// The counter is incremented before logging, so the first click after a value of 0 logs
		// "Spin1".
		GPC.TUTORIAL_STEP_NUMBER++;
		Debug.Log("OnSpinClicked");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "Spin"+GPC.TUTORIAL_STEP_NUMBER);
		// Cancelling the tween and resetting the scale stop the pulse mid-cycle so the arrow will
		// start at normal size next time.
		LeanTween.cancel(spinArrow);
		spinArrow.transform.localScale = Vector3.one;
		spinArrow.SetActive(false);
		spinDialog.SetActive(false);
		
		// Disabling the collider blocks further spins until the next step.
		btnSpin.collider.enabled = false;
	}
	
	public void RunContinuePressed()
	{
		Debug.Log("RunContinuePressed");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "RunScoredContinue");
		punchScreen.SetActive(false);
		punchArrow.SetActive(false);
		
		cancelAnimAndResetScale(btnPunch.gameObject);
		
		setSpinDetail("Bowl", "Let's bowl again!!");
		// Invoke delays run on scaled time, so restoring the scale before scheduling lets the
		// two-second wait pass at normal speed.
		Time.timeScale = 1.0f;
		
		Invoke("showSpinArrow", 2.0f);
	}
	
	public void OutContinuePressed()
	{
		Debug.Log("OutContinuePressed");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "OutDialogContinue");
		kickScreen.SetActive(false);
		kickArrow.SetActive(false);
		
		cancelAnimAndResetScale(btnKick.gameObject);
		
		setSpinDetail("Bowl", "Let's bowl again!!");
		Time.timeScale = 1.0f;
		
		Invoke("showSpinArrow", 2.0f);
	}
	
	public void BoosterContinuePressed()
	{
		Debug.Log("BoosterContinuePressed");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow , "BoosterContinue");
		bballScreen.SetActive(false);
		bballArrow.SetActive(false);
		
		cancelAnimAndResetScale(btnBaseball.gameObject);
		
		setSpinDetail("Bowl", "Lets go for a six!!");
		Time.timeScale = 1.0f;
		
		Invoke("showSpinArrow", 2.0f);	
	}
	
	/// <summary>
	/// Hides the baseball prompts and stops the pulse, but leaves the time scale alone and
	/// schedules no spin prompt.
	/// </summary>
	public void OnAttackItemBballClicked()
	{
		Debug.Log("$$$$$OnAttackItemBballClicked$$$$");
		bballScreen.SetActive(false);
		bballArrow.SetActive(false);
		cancelAnimAndResetScale(btnBaseball.gameObject);
	}
	
	public void showSpinArrow()
	{
		gameplayScript.tutorialSpinEnable();
		// The dialog pops in from zero scale; the arrow is shown only in spinPopUpComplete, after
		// the pop-in ends.
		spinDialog.transform.localScale = Vector3.zero;
		Methods.scalePopUp(spinDialog, 1.0f, 0.25f, spinPopUpComplete);
		spinDialog.SetActive(true);
	}
	
	void spinPopUpComplete()
	{
		spinArrow.SetActive(true);
		Methods.scaleUpDownContinuous(spinArrow, 1.2f, 0.25f);
	}
	
	void setSpinDetail(string pHeading, string pMsg)
	{
		txtSpinHeading.text = pHeading;
		txtSpinMessage.text = pMsg;
	}
	
	void cancelAnimAndResetScale(GameObject go)
	{
		LeanTween.cancel(go);
		// The tween is cancelled first, so it cannot overwrite the reset scale.
		go.transform.localScale = Vector3.one;
	}
	
	public void showTutorialComplete()
	{
		completeScreen.transform.localScale = Vector3.zero;
		completeScreen.SetActive(true);
		Methods.scalePopUp(completeScreen, 1.0f, 0.25f);
	}
	
	/// <summary>
	/// Hides the completion screen, then passes control to gameplayScript.showNextScreen.
	/// </summary>
	void OnTutorialCompleteContinue()
	{
		completeScreen.SetActive(false);
		gameplayScript.showNextScreen();
	}
	
}
