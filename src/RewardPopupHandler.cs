using System;
using UnityEngine;

/// <summary>
/// Shows one leaderboard reward notice; closing it hands on to the next.
/// </summary>
public class RewardPopupHandler : MonoBehaviour
{
	[SerializeField] TextMesh txtMessage;
	[SerializeField] TextMesh txtCoins;

	Action onClose;

	public void SetUp(LeaderBoardNewsBo news, Action pOnClose)
	{
		onClose = pOnClose;
		txtMessage.text = news.message;
		txtCoins.text = "+" + news.coins;
		gameObject.SetActive(true);
	}

	void OnClosePressed()
	{
		gameObject.SetActive(false);
		if (onClose != null)
			onClose();
	}
}
