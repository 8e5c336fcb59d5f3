/*
 * Shows one country entry. The sprite comes from the country id, and the name comes from
 * Constants.TeamsList at the number left after removing "t_" from that id. Showing an entry also
 * records that number as the selected country.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CountryItemDO
{
    public string countryName;
    public string countryId;
}

public class CricketSlotsCountryHandler : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite item;
    [SerializeField]
    private TextMesh countryName;
    private bool isPurchased = false;
    private GPC.ItemType type = GPC.ItemType.attack;
    private SlotItemDO cachedSelf;
    public void SetupItem(CountryItemDO itemInfo)
    {
        item.SetSprite(itemInfo.countryId);
        string countryIdStr = itemInfo.countryId.Replace("t_","");
        // "t_5" becomes 5. An id that is not numeric once the prefix is gone makes int.Parse
        // throw.
        int countryIdInt = int.Parse(countryIdStr);
        countryName.text =  Constants.TeamsList[countryIdInt];
        Constants.selected_country_id = countryIdInt;
    }

    private void onItemClicked()
    {
 
    }
}
