using System.Collections.Generic;

/// <summary>
/// The game's shared state: what the server last answered for this gang, and the flags the screens
/// hand to each other across scene loads.
/// </summary>
public class Constants
{
    public enum Android_Scene
    {
        LOADING
    }

    public static gangBO CachedServerData_GangBO = new gangBO();
    public static List<slotsBo> CachedServerData_Slots = new List<slotsBo>();
    public static List<WeaponInfo> CachedServerData_Weapons = new List<WeaponInfo>();

    /// <summary>
    /// Team names indexed by country id; 0 means no team.
    /// </summary>
    public static string[] TeamsList = new string[]
    {
        "", "India", "Australia", "England", "Pakistan", "South Africa", "New Zealand", "Sri Lanka",
        "West Indies", "Bangladesh", "Zimbabwe", "Afghanistan", "Ireland", "Scotland", "Netherlands"
    };

    public static int selected_country_id;
    public static string SelectedCharacter = "Character_01";

    /// <summary>
    /// -1 is the computer.
    /// </summary>
    public static int Opponent_Gang_ID = -1;
    public static OpponentData Opponent_Data;
    public static string Opponent_Selected_Character;
    public static string Opponent_Selected_Flag;

    public static bool isComingFromGameplay;
    public static bool isPlayedWithFB;
    public static bool shouldShowPromoWeapon;
    public static bool ShouldShowLevelUp;
    public static bool hasBoughtWithPromo;
    public static bool isAmazonBuild = false;

    public static float DailyTimer;
    public static float WeeklyTimer;
    public static float MonthlyTimer;

    public static WeaponInfo discountedWeaponInfo;
    public static string FBusername;
    public static Android_Scene Current_Scene;

    /// <summary>
    /// The catalog entry with that item name; an unknown name gives an entry that costs nothing and is
    /// not owned.
    /// </summary>
    public static WeaponInfo GetItemInfo(string name)
    {
        WeaponInfo info = CachedServerData_Weapons.Find(w => w.name == name);
        if (info == null)
        {
            info = new WeaponInfo();
            info.name = name;
        }
        return info;
    }

    public static string getNameFromItemID(int id)
    {
        WeaponInfo info = CachedServerData_Weapons.Find(w => w.id == id);
        return info == null ? string.Empty : info.name;
    }

    public static bool getIsItemUnLocked(string name)
    {
        return GetItemInfo(name).count > 0;
    }

    public static void setIsItemUnLocked(string name)
    {
        WeaponInfo info = CachedServerData_Weapons.Find(w => w.name == name);
        if (info != null && info.count < 1)
        {
            info.count = 1;
        }
    }

    public static bool getIsItemEquipped(string name, out int slot)
    {
        slotsBo s = CachedServerData_Slots.Find(x => x.Itemname == name);
        slot = s == null ? -1 : s.slot;
        return s != null;
    }

    /// <summary>
    /// Puts the item into that slot, replacing what was there.
    /// </summary>
    public static void setIsItemEquipped(string name, int slot)
    {
        slotsBo s = CachedServerData_Slots.Find(x => x.slot == slot);
        if (s == null)
        {
            s = new slotsBo();
            s.slot = slot;
            CachedServerData_Slots.Add(s);
        }
        s.Itemname = name;
        s.itemId = (int)GetItemInfo(name).id;
    }

    public static int getPlayerCoins()
    {
        return CachedServerData_GangBO.coins;
    }

    public static void setPlayerCoins(int coins)
    {
        CachedServerData_GangBO.coins = coins;
    }

    public static int getPlayerXp()
    {
        return CachedServerData_GangBO.xp;
    }
}
