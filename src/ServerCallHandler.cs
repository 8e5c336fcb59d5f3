/*
 * Each public call builds its request through RequestBuilder and hands it to Call, which starts
 * the post coroutine on the caller's MonoBehaviour. Post turns the HTTP answer into a status code,
 * a message and a data token. The call's lambda then applies the data, the gang through updateGang
 * and health and stamina through updateHealthAndStamina, before passing the result on. The
 * coroutine belongs to mb, so deactivating or destroying that object stops the call and its
 * callback never runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Codes = ServerConstants.ResponceStatusCodes;

/// <summary>
/// Every server call: each runs as a coroutine on the MonoBehaviour passed first, posts the
/// RequestBuilder request and answers its callback on the frame loop. Replies that carry the gang,
/// the slots, health or stamina update Constants and the managers before the callback runs.
/// </summary>
public static class ServerCallHandler
{
    /// <summary>
    /// Raised when a reply changes the player's coins.
    /// </summary>
    public static event Action cashValuesChanged;

    public static void PrintMessageInLog(string message)
    {
        Debug.Log(message);
    }

    public static void Login(MonoBehaviour mb, Action<Codes, string> callback)
    {
        Call(mb, RequestBuilder.GetLoginRequestObject(), (code, message, data) =>
        {
            if (code == Codes.Success)
            {
                // Catalogs are cached first, and updateGang must run before the selected character
                // is set, because that line reads the new gang.
                Constants.CachedServerData_Weapons = data["weapons"].ToObject<List<WeaponInfo>>();
                Constants.CachedServerData_Slots = data["slots"].ToObject<List<slotsBo>>();
                updateGang(data);
                Constants.SelectedCharacter = Constants.getNameFromItemID(Constants.CachedServerData_GangBO.selectedchracterId);
                // The first weapon with a discount above zero becomes the promo weapon; with none,
                // the promo flag is false.
                Constants.discountedWeaponInfo = Constants.CachedServerData_Weapons.Find(w => w.discount > 0);
                Constants.shouldShowPromoWeapon = Constants.discountedWeaponInfo != null;
                // Login is the only call here that sets max and refill seconds; later replies set
                // just the current values.
                HealthManager.SetHealthValues((float)data["health"], (float)data["healthMax"], (float)data["healthRefillSeconds"]);
                StaminaManager.SetStaminaValues((float)data["stamina"], (float)data["staminaMax"], (float)data["staminaRefillSeconds"]);
                Constants.DailyTimer = (float)data["dailySeconds"];
                Constants.WeeklyTimer = (float)data["weeklySeconds"];
                Constants.MonthlyTimer = (float)data["monthlySeconds"];
            }
            callback(code, message);
        });
    }

    public static void LinkIMEIwithFBID(MonoBehaviour mb, string imei, string fbid, Action<Codes, string> callback)
    {
        Call(mb, RequestBuilder.GetUpdateFBwithIMEIRequestObject(imei, fbid), (code, message, data) =>
        {
            // Runs whatever the code, since updateGang ignores replies without a gang object.
            updateGang(data);
            callback(code, message);
        });
    }

    /// <summary>
    /// Sets the registered team (Constants.selected_country_id) and, unless ISsetOnlycountry is 1, the
    /// gang's name.
    /// </summary>
    public static void ChangeName(MonoBehaviour mb, string gangName, int ISsetOnlycountry, Action<Codes, string> callback)
    {
        Call(mb, RequestBuilder.GetChangeNameRequestObject(gangName, ISsetOnlycountry), (code, message, data) =>
        {
            updateGang(data);
            callback(code, message);
        });
    }

    public static void UpdateEquippedCharacter(MonoBehaviour mb, int weaponId, Action<Codes, string> callback)
    {
        // Same request as UpdateEquippedSlots, told apart by its first argument: 1 with the weapon
        // id as text here, 2 with the slots' JSON there.
        Call(mb, RequestBuilder.GetUpdateEquippedSlotsRequestObject(1, weaponId.ToString()), (code, message, data) =>
        {
            updateGang(data);
            callback(code, message);
        });
    }

    public static void UpdateEquippedSlots(MonoBehaviour mb, List<slotsBo> slots, Action<Codes, string> callback)
    {
        Call(mb, RequestBuilder.GetUpdateEquippedSlotsRequestObject(2, ServerConstants.GetJSONFromObjectNoEncryption(slots)), (code, message, data) =>
        {
            updateGang(data);
            callback(code, message);
        });
    }

    public static void BuyWeapon(MonoBehaviour mb, int id, Action<Codes, string, int> callback)
    {
        BuyWeapon(mb, id, 0, callback);
    }

    /// <summary>
    /// A success takes the coins and counts the item in the cached catalog.
    /// </summary>
    public static void BuyWeapon(MonoBehaviour mb, int id, int discounted, Action<Codes, string, int> callback)
    {
        Call(mb, RequestBuilder.GetWeaponsPurchaseRequestObject(id, discounted), (code, message, data) =>
        {
            if (code == Codes.Success)
            {
                WeaponInfo bought = data["weapon"].ToObject<WeaponInfo>();
                // Only the cached entry's count changes; an id missing from the catalog is not
                // added. updateGang then refreshes coins and may raise cashValuesChanged.
                WeaponInfo cached = Constants.CachedServerData_Weapons.Find(w => w.id == bought.id);
                if (cached != null)
                {
                    cached.count = bought.count;
                }
                updateGang(data);
            }
            // The id passed in is returned to the caller, so it can tell which purchase finished.
            callback(code, message, id);
        });
    }

    public static void SyncEnergyHealthStamina(MonoBehaviour mb, float energy, float health, float stamina)
    {
        // The casts truncate, so 12.9 health is sent as 12; the reply only updates the managers
        // and is logged, with no callback.
        Call(mb, RequestBuilder.GetSyncRequestObject((int)energy, (int)health, (int)stamina), (code, message, data) =>
        {
            updateHealthAndStamina(data);
            PrintMessageInLog("Sync: " + code + " " + message);
        });
    }

    /// <summary>
    /// Takes the mission's stamina on the server; the reply's opponent is null for the computer.
    /// </summary>
    public static void SyncMissionStart(MonoBehaviour mb, float energy, float health, float stamina, int opponentGangId, Action<Codes, string, OpponentData> callback)
    {
        Call(mb, RequestBuilder.GetMissionStartRequestObject((int)energy, (int)health, (int)stamina, opponentGangId), (code, message, data) =>
        {
            OpponentData opponent = null;
            if (code == Codes.Success)
            {
                updateHealthAndStamina(data);
                opponent = data.ToObject<OpponentData>();
            }
            callback(code, message, opponent);
        });
    }

    public static void SyncMissionComplete(MonoBehaviour mb, float energy, float health, float stamina, int killPoints, int xp, int gold, double cash, int opGangId, bool won, Action<Codes, string> callback)
    {
        Call(mb, RequestBuilder.GetMissionCompleteRequestObject((int)energy, (int)health, (int)stamina, killPoints, xp, gold, cash, opGangId, won), (code, message, data) =>
        {
            if (code == Codes.Success)
            {
                // The level is taken before updateGang replaces the gang and compared afterwards;
                // a rise, e.g. from 3 to 4, sets ShouldShowLevelUp.
                int levelBefore = PreferenceManager.getXP_LEVEL();
                updateGang(data);
                updateHealthAndStamina(data);
                if (PreferenceManager.getXP_LEVEL() > levelBefore)
                {
                    Constants.ShouldShowLevelUp = true;
                }
            }
            callback(code, message);
        });
    }

    public static void GetFightersList(MonoBehaviour mb, Action<Codes, string, List<fightersBo>, int> callback)
    {
        Call(mb, RequestBuilder.GetFightersRequestObject(), (code, message, data) =>
        {
            if (code == Codes.Success)
            {
                // On failure the list is null and the count is 0, so callers must check the code
                // before using the list.
                callback(code, message, data["fighters"].ToObject<List<fightersBo>>(), (int)data["totalUsers"]);
            }
            else
            {
                callback(code, message, null, 0);
            }
        });
    }

    /// <summary>
    /// Asks for the gangs of the given social friends.
    /// </summary>
    public static void GetFBFightersList(MonoBehaviour mb, List<Datum> friends, Action<Codes, string, List<gangBO>, int> callback)
    {
        // Friend ids are joined with commas, e.g. 11 and 42 give "11,42"; an empty list sends an
        // empty string.
        string allGangs = string.Join(",", friends.ConvertAll(f => f.id));
        Call(mb, RequestBuilder.GetFBFightersRequestObject(allGangs), (code, message, data) =>
        {
            if (code == Codes.Success)
            {
                callback(code, message, data["gangs"].ToObject<List<gangBO>>(), (int)data["totalUsers"]);
            }
            else
            {
                callback(code, message, null, 0);
            }
        });
    }

    public static void LoadLeaderboard(MonoBehaviour mb, int type, Action<Codes, string, LeaderBoard, List<LeaderBoardNewsBo>> callback)
    {
        Call(mb, RequestBuilder.GetLoadLeaderboardRequestObject(type), (code, message, data) =>
        {
            if (code == Codes.Success)
            {
                callback(code, message, data["leaderboard"].ToObject<LeaderBoard>(), data["news"].ToObject<List<LeaderBoardNewsBo>>());
            }
            else
            {
                callback(code, message, null, null);
            }
        });
    }

    public static void GetNewsList(MonoBehaviour mb, int newsId, Action<Codes, string, List<NewsBO>> callback)
    {
        Call(mb, RequestBuilder.GetNewsRequestObject(newsId), (code, message, data) =>
        {
            callback(code, message, code == Codes.Success ? data["news"].ToObject<List<NewsBO>>() : null);
        });
    }

    public static void DeleteNews(MonoBehaviour mb, int newsId)
    {
        Call(mb, RequestBuilder.GetDeleteNewsRequestObject(newsId), (code, message, data) =>
        {
            // Only the outcome is logged; nothing cached changes.
            PrintMessageInLog("Delete news: " + code + " " + message);
        });
    }

    private static void Call(MonoBehaviour mb, request req, Action<Codes, string, JToken> callback)
    {
        // mb only hosts the coroutine, and its object must be active for StartCoroutine to run it.
        mb.StartCoroutine(post(req, callback));
    }

    /// <summary>
    /// No answer, an error status or an unreadable reply is CallFailed.
    /// </summary>
    private static IEnumerator post(request req, Action<Codes, string, JToken> callback)
    {
        // The endpoint is the server URL plus the page name stored in the request's parameters
        // under PageNameAlias.
        string url = ServerConstants.SERVER_URL + req.call_params[RequestBuilder.RequestParamKeys.PageNameAlias];
        // The whole request object is serialized to JSON and posted as UTF-8 with a JSON content
        // type.
        byte[] body = Encoding.UTF8.GetBytes(ServerConstants.GetJSONFromObjectNoEncryption(req));
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";

        WWW www = new WWW(url, body, headers);
        // Yielding the WWW resumes the coroutine on a later frame once the download ends, so
        // callbacks run on the main thread.
        yield return www;

        Codes code = Codes.CallFailed;
        string message = www.error;
        JToken data = null;
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                JObject reply = JObject.Parse(www.text);
                // The numeric status is cast straight to Codes, so a number with no named member
                // still passes through unchanged.
                code = (Codes)(int)reply["status"];
                message = (string)reply["message"];
                data = reply["data"];
            }
            catch (Exception e)
            {
                // Reached when the text isn't JSON or has no status to cast; data is still null
                // here.
                code = Codes.CallFailed;
                message = "Unreadable reply: " + e.Message;
            }
        }
        callback(code, message, data);
    }

    private static void updateGang(JToken data)
    {
        // Replies without a gang object, including failed calls with null data, leave the cached
        // gang as it is.
        if (data == null || data.Type != JTokenType.Object || data["gang"] == null)
        {
            return;
        }
        // Coins are compared before and after the gang is replaced, so cashValuesChanged fires
        // only on a real change, e.g. from 500 to 350.
        int coinsBefore = Constants.getPlayerCoins();
        Constants.CachedServerData_GangBO = data["gang"].ToObject<gangBO>();
        if (Constants.getPlayerCoins() != coinsBefore && cashValuesChanged != null)
        {
            cashValuesChanged();
        }
    }

    private static void updateHealthAndStamina(JToken data)
    {
        if (data == null || data.Type != JTokenType.Object)
        {
            return;
        }
        // Each value is set only when the reply carries it; for health, the one-argument setter
        // keeps the max and refill rate and restarts the refill clock from now.
        if (data["health"] != null)
        {
            HealthManager.SetHealthValues((float)data["health"]);
        }
        if (data["stamina"] != null)
        {
            StaminaManager.SetStaminaValues((float)data["stamina"]);
        }
    }
}
