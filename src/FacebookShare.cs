/*
 * Queues a share, a friend invite or an API request behind a Facebook login, and replays it once
 * login finishes. Each public entry point sets exactly one of the four mode flags, clearing the
 * other three. When the session is missing, it saves its arguments and starts Login. When Login or
 * SetInit finds the user signed in, OnLoggedIn links the device value to the user id on the game
 * server. It then re-runs whichever pending request the flags mark. Instance exposes the most
 * recently awakened component to other code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookShare : MonoBehaviour {
	private Action<string> APIcallbackDelegate;
	private string toId;
	private string link;
	private string linkName;
	private string linkCaption;
	private string linkDescription;
	private string picture;
	private string mediaSource;
	private string actionName;
	private string actionLink;
	private string reference;
	private string message;
	private string title;
	private Dictionary<string, string> data;
	private bool IsSharing;
	private bool IsInviting;
	private bool IsAPICall;
	private bool IsLoginCall;
	private bool IsAPICallComplete;

	/// <summary>
	/// Set in Awake, so if a second component awakes, it overwrites the first.
	/// </summary>
	public static FacebookShare Instance {
		get;
		private set;
	}

	void Awake()
	{
		Debug.Log("FacebookShare Awake");
		Instance = this;
		IsAPICallComplete = false;
		IsAPICall = false;
		IsLoginCall = false;
		IsInviting = false;
		IsSharing = false;
		data = new Dictionary<string, string>();
		// The component stays disabled until SetInit runs as the init callback.
		enabled = false;
		FB.Init(SetInit, OnHideUnity);
	}

	private void SetInit()
	{
		Debug.Log("FacebookShare SetInit");
		enabled = true;
		// A session that already exists at start goes straight to OnLoggedIn, with no Login call.
		if(FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("FacebookShare OnhideUnity");
	}

	private void Login()
	{
		FB.Login("public_profile,user_friends,email,publish_actions", LoginCallback);
	}

	private void LoginCallback(FBResult result)
	{
		Debug.Log("FacebookShare LoginCallBack");
		if(FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}

	private void OnLoggedIn()
	{
		Debug.Log("FacebookShare onLoggedIn");
		// The server result only reaches the log and the LoginSuccess or LoginFail hooks; the
		// replay below is not gated on it.
		ServerCallHandler.LinkIMEIwithFBID(this, ServerConstants.IMEI_VALUE, FB.UserId, (code, response) => {
			if(code == ServerConstants.ResponceStatusCodes.Success)
			{
				ServerCallHandler.PrintMessageInLog("Register Success: " + response);
				LoginSuccess();
			}
			else
			{
				ServerCallHandler.PrintMessageInLog("Network error: " + response);
				LoginFail();
			}
		});

		// The flags are mutually exclusive, so at most one pending request is replayed; after
		// LoginToUpdate, none is.
		if(IsSharing)
		{
			FBShare(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference);
		}
		else if(IsInviting)
		{
			inviteFriends();
		}
		else
		{
			string storedMessage;
			// A message is stored only when MakeAPICall ran while signed out, so this replays
			// exactly that deferred request.
			if(IsAPICall && data.TryGetValue("message", out storedMessage))
			{
				MakeAPICall(storedMessage, APIcallbackDelegate);
			}
		}
	}

	private void LoginSuccess()
	{
	}

	private void LoginFail()
	{
	}

	public void LoginToUpdate()
	{
		// Clears every request flag, so the login only triggers the server linking in OnLoggedIn.
		IsLoginCall = true;
		IsAPICall = false;
		IsSharing = false;
		IsInviting = false;
		Login();
	}

	public void MakeAPICall(string message, Action<string> CallBack)
	{
		IsLoginCall = false;
		IsAPICall = true;
		IsSharing = false;
		IsInviting = false;
		// The callback is stored before the login check so that a replay after login still reaches
		// the caller.
		APIcallbackDelegate = CallBack;
		if(!FB.IsLoggedIn)
		{
			data["message"] = message;
			Login();
		}
		else
		{
			// The message is appended to "/me" as a path, so "/friends" requests "/me/friends".
			FB.API("/me" + message, HttpMethod.GET, APICallback, null);
			Debug.Log("FacebookShare APICallback Complete");
		}
	}

	public void APICallback(FBResult result)
	{
		// The delegate is called on error too, with null in place of the answer.
		Debug.Log("FB API call Error: " + result.Error);
		IsAPICallComplete = true;
		if(APIcallbackDelegate != null)
		{
			APIcallbackDelegate(result.Error != null ? null : result.Text);
		}
	}

	public void FBShare(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference)
	{
		IsLoginCall = false;
		IsAPICall = false;
		IsSharing = true;
		IsInviting = false;
		Debug.Log("FacebookShare FBShare");
		if(!FB.IsLoggedIn)
		{
			// The arguments are saved only when signed out, so that OnLoggedIn can call FBShare
			// again with the same values.
			this.toId = toId;
			this.link = link;
			this.linkName = linkName;
			this.linkCaption = linkCaption;
			this.linkDescription = linkDescription;
			this.picture = picture;
			this.mediaSource = mediaSource;
			this.actionName = actionName;
			this.actionLink = actionLink;
			this.reference = reference;
			Login();
		}
		// This is a separate check, not an else, so the feed is posted at once whenever a session
		// is already active.
		if(FB.IsLoggedIn)
		{
			Debug.Log("FBShare: " + title + " " + message);
			FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, null, SharingCallBack);
		}
	}

	private void SharingCallBack(FBResult response)
	{
		Debug.Log("FBShare: " + response.Text);
	}

	public void inviteFriends()
	{
		IsLoginCall = false;
		IsAPICall = false;
		IsSharing = false;
		IsInviting = true;
		Debug.Log("Inviting");
		// An invite has no arguments to keep; the IsInviting flag alone lets OnLoggedIn repeat
		// this call after login.
		if(!FB.IsLoggedIn)
		{
			Login();
		}
		if(FB.IsLoggedIn)
		{
			FB.AppRequest("Let's Play GangsterSlots", null, null, null, 1000, "data", "Select Friends to invite to Gangsters Slots", InviteCallback);
		}
	}

	private void InviteCallback(FBResult response)
	{
		Debug.Log("FBShare: " + response.Text);
	}
}
