/*
 * Fills a score row: it hides every icon under the icon parent, shows the child named after
 * userId, and writes the rank and prize texts.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ScoreBoxScript : MonoBehaviour {

    public GameObject userIconParent;
    public TextMesh txtRank;
    public TextMesh txtPrize;

    private GameObject currentIcon;

    public void setScoreBox(int userId, string pRank, string pPrize) {
        foreach (Transform userIcon in userIconParent.transform) {
            userIcon.gameObject.SetActive(false);
        }
        // The child must exist; FindChild returns null otherwise and reading gameObject throws.
        currentIcon = userIconParent.transform.FindChild(userId.ToString()).gameObject;
        currentIcon.SetActive(true);
        txtRank.text = pRank;
        txtPrize.text = pPrize;
    }
}
