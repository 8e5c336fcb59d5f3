using GenericMenus;
using UnityEngine;

/// <summary>
/// One fighter row of the online lists; the row is its button. It fights that gang, or invites a
/// social friend who has no gang yet (GangId 0).
/// </summary>
public class GangWarSlots_ParticipantUI : MonoBehaviour
{
	[SerializeField] tk2dSprite characterSprite;
	[SerializeField] tk2dSprite flagSprite;
	[SerializeField] TextMesh txtName;
	[SerializeField] TextMesh txtLevel;
	[SerializeField] TextMesh txtButton;

	string character;
	string country;
	int gangId;

	public void Setup(string pCharacter, string pCountry, string pName, int pLevel, int pGangId)
	{
		Setup(pCharacter, pCountry, pName, pLevel, pGangId, string.Empty, string.Empty);
	}

	public void Setup(string pCharacter, string pCountry, string pName, int pLevel, int pGangId, string pictureUrl, string inviteToken)
	{
		character = pCharacter;
		country = pCountry;
		gangId = pGangId;

		// Rows are copies of one prefab; the name tells their buttons apart.
		gameObject.name = (gangId == 0 ? "Invite " : "Fight ") + pName;
		txtName.text = pName;
		if (gangId == 0)
		{
			txtLevel.text = string.Empty;
			txtButton.text = "INVITE";
			characterSprite.SetSprite(pictureUrl);
		}
		else
		{
			txtLevel.text = "LEVEL " + pLevel;
			txtButton.text = "FIGHT";
			characterSprite.SetSprite(pCharacter);
		}
		flagSprite.SetSprite("F" + pCountry);
	}

	void OnFightPressed()
	{
		if (gangId == 0)
		{
			FacebookShare.Instance.inviteFriends();
			return;
		}

		Constants.Opponent_Gang_ID = gangId;
		Constants.Opponent_Selected_Character = character;
		Constants.Opponent_Selected_Flag = country;
		FindObjectOfType<GM_UIRootController>().BringScreenInView(GM_UIConstants.UI_Screens.GAMEPLAY);
	}
}
