/*
 * Result panel. setDetails shows the panel, fills in both scores and prints a win, loss or draw
 * message. The Play Again button reloads the "SlotsGameplay" scene. Subscribing in OnEnable and
 * unsubscribing in OnDisable keeps the handler attached at most once however often the panel is
 * shown.
 */
using UnityEngine;



public class DebugGOScript : MonoBehaviour {
	public TextMesh result;
    public TextMesh yourScore;
    public TextMesh opponentScore;
    public tk2dUIItem btnPlayAgain;

    void OnEnable()
    {
        btnPlayAgain.OnClick += OnPlayAgain;
    }

    void OnDisable()
    {
        btnPlayAgain.OnClick -= OnPlayAgain;
    }

    public void setDetails(int pUserScore, int pOpScore)
    {
        this.gameObject.SetActive(true);
        yourScore.text = pUserScore.ToString();
        opponentScore.text = pOpScore.ToString();
        string msg = string.Empty;
        // Equal scores fall through to "Draw".
        if (pUserScore > pOpScore)
        {
            msg = "You Win";
        }
        else if (pUserScore < pOpScore)
        {
            msg = "You Lose";
        }
        else
        {
            msg = "Draw"; 
        }

        result.text = msg;
    }

    void OnPlayAgain()
    {
        Application.LoadLevel("SlotsGameplay");
    }
}
