/*
 * Bridges the app lifecycle to a native Android notification class. On pause or quit, and only
 * when notifications are enabled, AppExit passes stamina, health and period timers to the Java
 * appExit method. On start and on each resume, AppResume calls StopService. Resume also gates an
 * ad placement: resumes in the first INIT_TIME seconds are ignored. After that, the first resume
 * only sets doneInit, and later resumes alternate between showing the content and skipping it.
 */
using UnityEngine;

public class FuelPushServiceHandler : MonoBehaviour {
	private const float INIT_TIME = 25.0f;
	private bool doneInit = false;
	private bool shownOnce = false;

	void Start()
	{
		// The object persists across scene loads, so the lifecycle callbacks keep firing for the
		// whole session.
		DontDestroyOnLoad(this.gameObject);
		// Attaches the thread before the Java call that AppResume makes immediately below.
		AndroidJNI.AttachCurrentThread();
		AppResume(); 
	}

	void Update()
	{
	}

	/// <summary>
	/// Function to start the device notifications. Android only service return type is void
	/// </summary>
	public void AppExit(int timeToNotify)
	{
		// FOR FREEBUILD OR NOTIFY OFF AFTER TIME
		if(timeToNotify <= 0)
		{
			// Non-positive inputs are replaced with fixed negative values before they are passed
			// to Java; for example, a health timer of 0 becomes -2.
			timeToNotify = -2000;
		}

		// The cast truncates, so 12.9 seconds becomes 12.
		int remainingTime = (int)HealthManager.RemainingSeconds;
		if(remainingTime <= 0){
			remainingTime = -2;
		}

		int dailyThreshold = (int)Constants.DailyTimer;
		if(dailyThreshold <= 0){
			dailyThreshold = -2;
		}

		int weeklyThreshold = (int)Constants.WeeklyTimer;
		if(weeklyThreshold <= 0){
			weeklyThreshold = -2;
		}

		int monthlyThreshhold = (int)Constants.MonthlyTimer;
		if(monthlyThreshhold <= 0){
			monthlyThreshhold = -2;
		}

		// Each Java wrapper sits in a using block, so its reference is released right after the
		// static call.
		using( AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ) {
			using( AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" ) ) {
				using( AndroidJavaClass cls_pushService = new AndroidJavaClass("com.velmevo.PushManager.MainActivity") ) {
					cls_pushService.CallStatic("appExit", timeToNotify, 172800, remainingTime, dailyThreshold, weeklyThreshold, monthlyThreshhold);
				}
			}
		}
	}
	
	/// <summary>
	/// Function to stop the device notifications already in status bar. Android only service
	/// </summary>
	public void AppResume()
	{
		using( AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ) {
			using( AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" ) ) {
				using( AndroidJavaClass cls_pushService = new AndroidJavaClass("com.velmevo.PushManager.MainActivity") ) {
					cls_pushService.CallStatic("StopService");
				}
			}
		}
	}
	
	void OnApplicationQuit()
	{
		if(PreferenceManager.getNotificationStatus())
		{
			// The stamina seconds are scaled by 1000 before the call, so 30.5 becomes 30500.
			AppExit((int)(StaminaManager.RemainingSeconds*1000));
		}
	}
	
	// app pause and resume stuff
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			// app paused
			if(PreferenceManager.getNotificationStatus())
			{
				AppExit((int)(StaminaManager.RemainingSeconds*1000));
			}
		}
		else
		{
			// app resumed
			print("OnApplicationResume");
			// The early return also skips AppResume, so notifications stay as they are for resumes
			// near startup.
			if(Time.realtimeSinceStartup < INIT_TIME) {
				Debug.Log("returning, realtime is : " + Time.realtimeSinceStartup);
				return;
			}

			if(!doneInit) {
				doneInit = true;
			} else if(!pauseStatus) {
				// With doneInit already set, the content is shown on every second resume: show,
				// skip, show, and so on.
				if(!shownOnce) {
					shownOnce = true;
					AdManager.ShowPHContent("game_resume");
				} else {
					shownOnce = false;
				}
			}

			AppResume ();
		}
	}
	//==================================================================
	#region Android Specific
	public static AndroidJavaObject fuelPushServiceApi;
	
	#endregion
	
}
