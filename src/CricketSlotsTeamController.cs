/*
 * Shows one country at a time from CountryItems in a single handler. The arrows move itemMin by
 * one, and UpdateItemUI shows that entry, or hides the handler when the index is past the end.
 * Because each shown entry runs SetupItem, simply browsing changes the selected country.
 */
using UnityEngine;

public class CricketSlotsTeamController : MonoBehaviour
{
    [SerializeField]
    private CountryItemDO[] CountryItems;
    [SerializeField]
    private CricketSlotsCountryHandler itemsUI;

    private GPC.ItemType currentSelectedType = GPC.ItemType.attack;
    private int itemMin;
    private int countToShow = 1;

    // Use this for initialization
    void Start()
    {
        itemMin = 0;

        UpdateItemUI();
    }

    private void onLeftArrowPressed()
    {
        itemMin -= 1;
        if (itemMin < 0)
        {
            itemMin = 0;
        }

        UpdateItemUI();
    }

    private void onRightArrowPressed()
    {
        // itemMin stops at 13, since 13 + 1 is not below 14; the left arrow stops it at 0.
        if (itemMin + 1 < 14) 
        {
            itemMin += 1;
        }

        UpdateItemUI();
    }

    public void UpdateItemUI()
    {
        for (int i = 0; i < countToShow; i++)
        {
            int countryId = itemMin + i;
            if (countryId < CountryItems.Length)
            {
                itemsUI.gameObject.SetActive(true);
                itemsUI.SetupItem(CountryItems[countryId]);
            }
            else
            {
                itemsUI.gameObject.SetActive(false);
            }
        }
    }

}
