using System;
using GenericMenus;
using UnityEngine;

/// <summary>
/// Registers the gang for online fights with the team shown by its team selector.
/// </summary>
public class GangWarSlots_RegisterScreenHandler : GM_UIView
{
	[SerializeField] TextMesh txtName;

	Action onRegistered;

	public void Show(Action pOnRegistered)
	{
		onRegistered = pOnRegistered;
		// The name shown here is the one sent when registering.
		txtName.text = Constants.CachedServerData_GangBO.name;
		Show();
	}

	void OnRegisterPressed()
	{
		GM_UILoadingScreenController.ShowLoadingScreen("Saving");
		ServerCallHandler.ChangeName(this, txtName.text, 0, (code, message) =>
		{
			switch (code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Register Success: " + message);
				// On success the cached gang is updated locally to match the server, without
				// reloading it.
				Constants.CachedServerData_GangBO.CountryID = Constants.selected_country_id;
				Constants.CachedServerData_GangBO.ispvpactive = 1;
				Hide();
				onRegistered();
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				// Retry repeats the whole press, loading screen included.
				GM_UIErrorScreenController.ShowErrorScreen(message, () =>
				{
					OnRegisterPressed();
				});
				break;
			}
			// Runs after either branch, so the loading screen also goes away behind an error
			// popup.
			GM_UILoadingScreenController.HideLoadingScreen();
		});
	}
}
