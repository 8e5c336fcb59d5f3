/*
 * Pages through the Players array four at a time into the itemsUI slots. Each slot is set up with
 * its player, or hidden when its index is past the end of the array.
 */
using UnityEngine;

public class CricketSlotsPlayerController : MonoBehaviour
{
    [SerializeField]
    private PlayerItemDO[] Players;
    [SerializeField]
    private CricketSlots_CharacterUIHandler[] itemsUI;
    [SerializeField]
    private tk2dSprite[] typeSprites;

    private int itemMin;
    private int countToShow = 4;

    // Use this for initialization
    void Start()
    {
        UpdateItemUI();
    }

    private void onLeftArrowPressed()
    {
        itemMin -= countToShow;
        if (itemMin < 0)
        {
            itemMin = 0;
        }

        UpdateItemUI();
    }

    private void onRightArrowPressed()
    {
        // Pages start only at 0, 4 or 8: from 8, 8 + 4 is not below 11, so the right arrow no
        // longer advances.
        if (itemMin + countToShow < 11)
        {
            itemMin += countToShow;
        }

        UpdateItemUI();
    }

    public void UpdateItemUI()
    {
        for (int i = 0; i < countToShow; i++)
        {
            int playerId = itemMin + i;
            // Slots past the end are hidden, so a last page with fewer players leaves its
            // remaining slots inactive.
            if (playerId < Players.Length)
            {
                itemsUI[i].gameObject.SetActive(true);
                itemsUI[i].setup(Players[playerId]);
            }
            else
            {
                itemsUI[i].gameObject.SetActive(false);
            }
        }
    }

}
