using UnityEngine;

/// <summary>
/// What the device keeps between runs, in PlayerPrefs.
/// </summary>
public class PreferenceManager
{
    private const string K_GAME_TUTORIAL = "GameTutorialShown";
    private const string K_STORE_TUTORIAL = "StoreTutorialShown";
    private const string K_PROMO = "PromoShown";
    private const string K_NOTIFICATION = "NotificationStatus";
    private const string K_NEWS = "NewsJSON";
    private const string K_2ND_WIN = "2ndWin";

    /// <summary>
    /// XP at which each level starts: level 1 at 0 XP, level 2 at 2, and so on.
    /// </summary>
    private static readonly int[] XP_LEVELS = { 0, 2, 5, 9, 14, 20, 27, 35, 44, 54, 65, 77, 90, 104, 119, 135, 152, 170, 189, 209 };
    private const int LAST_LEVEL_MAX_XP = 230;

    public static bool getGameTutorialShowin()
    {
        return PlayerPrefs.GetInt(K_GAME_TUTORIAL, 0) == 1;
    }

    public static void setGameTutorialShown()
    {
        setFlag(K_GAME_TUTORIAL, true);
    }

    public static bool getStoreTutorialShown()
    {
        return PlayerPrefs.GetInt(K_STORE_TUTORIAL, 0) == 1;
    }

    public static void setStoreTutorialShown()
    {
        setFlag(K_STORE_TUTORIAL, true);
    }

    public static bool getIsPromoShown()
    {
        return PlayerPrefs.GetInt(K_PROMO, 0) == 1;
    }

    public static void setIsPromoShown()
    {
        setFlag(K_PROMO, true);
    }

    /// <summary>
    /// Push reminders are on unless turned off.
    /// </summary>
    public static bool getNotificationStatus()
    {
        return PlayerPrefs.GetInt(K_NOTIFICATION, 1) == 1;
    }

    public static bool is2ndWin
    {
        get { return PlayerPrefs.GetInt(K_2ND_WIN, 0) == 1; }
        set { setFlag(K_2ND_WIN, value); }
    }

    public static string GetNewsJSON()
    {
        return PlayerPrefs.GetString(K_NEWS, "[]");
    }

    public static void SetNewsJSON(string json)
    {
        PlayerPrefs.SetString(K_NEWS, json);
        PlayerPrefs.Save();
    }

    public static int getXP_LEVEL()
    {
        int current, max, min;
        return getXP_LEVEL(out current, out max, out min);
    }

    /// <summary>
    /// The level of the player's XP, with the XP where that level starts (min) and where the next one
    /// starts (max).
    /// </summary>
    public static int getXP_LEVEL(out int current, out int max, out int min)
    {
        current = Constants.getPlayerXp();
        int level = 1;
        while (level < XP_LEVELS.Length && current >= XP_LEVELS[level])
        {
            level++;
        }
        min = XP_LEVELS[level - 1];
        max = level < XP_LEVELS.Length ? XP_LEVELS[level] : LAST_LEVEL_MAX_XP;
        return level;
    }

    private static void setFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
