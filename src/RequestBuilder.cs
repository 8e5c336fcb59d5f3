/// <summary>
/// Builds the parameter sets for the game's server calls. Each one is a fresh request whose
/// call_params pairs keys from RequestParamKeys with values. Every builder sends build type 3, app
/// type 2600 and ServerConstants.IMEI_VALUE, and names the server page through PageNameAlias, so
/// one request object carries both the endpoint and its arguments. All builders except login and
/// registration read Constants.CachedServerData_GangBO.GangId when they run. The cached gang data
/// must therefore be loaded before they are called, or that member access throws a
/// NullReferenceException.
/// </summary>
public static class RequestBuilder
{
    /* Function that returns the loging request object*/
    public static request GetLoginRequestObject()
    {
        // call_params is filled by a nested collection initializer without new, so each pair is
        // passed to Add on the collection the request already holds; call_params must be non-null
        // once the request is constructed. This builder and the registration builder read no
        // cached gang data, so they can be used before any gang is known.
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_login.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE}
            }
        };
    }

    /// <summary>
    /// Adds the email under "eid" and the gang name under "name" to the common fields. Neither
    /// value is checked here, so null or empty strings are sent as given.
    /// </summary>
    public static request GetRegistrationRequestObject(string email, string gangName)
    {
        return new request() {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.PageNameAlias, "gwslot_register.aspx"},
                {RequestParamKeys.EmailAlias, email},
                {RequestParamKeys.GangNameAlias, gangName}
            }
        };
    }

    /// <summary>
    /// Pairs the supplied fbid with the gang id read from the cached gang data at call time; the
    /// device field still comes from ServerConstants.IMEI_VALUE.
    /// </summary>
    public static request GetUpdateFBwithIMEIRequestObject(string IMEI,string fbid)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.PageNameAlias, "gwslot_updatefbId.aspx"},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.FbID_Alias,fbid}
            }
        };
    }

    /// <summary>
    /// Besides the new name, sends Constants.selected_country_id under "countryid" and
    /// ISsetOnlycountry as passed. The country id is read from static state when this method runs,
    /// so it must already hold the chosen country before the call.
    /// </summary>
    public static request GetChangeNameRequestObject(string gangName, int ISsetOnlycountry)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.PageNameAlias, "gwslot_changeName.aspx"},
                {RequestParamKeys.GangNameAlias, gangName},
                {RequestParamKeys.TeamIDAlias, Constants.selected_country_id},
                {RequestParamKeys.ISsetOnlycountryAlias, ISsetOnlycountry},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId}
            }
        };
    }

    /// <summary>
    /// The smallest gang-scoped request: the common fields plus the cached gang id and nothing
    /// else.
    /// </summary>
    public static request GetWeaponsRequestObject()
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_getweaponsList.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId}
            }
        };
    }

    /// <summary>
    /// Same fields as the weapons request; only the page name differs, so the server tells the two
    /// apart by PageName alone.
    /// </summary>
    public static request GetFightersRequestObject()
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_getFighterlist.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId}
            }
        };
    }
    /// <summary>
    /// AllGangs is forwarded unchanged under "Allgangs"; any joining or formatting of the gang list
    /// has to be done by the caller before this point.
    /// </summary>
    public static request GetFBFightersRequestObject(string AllGangs)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.AllgangsAlias, AllGangs},
                {RequestParamKeys.PageNameAlias, "gwslot_getUsersfbids.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId}
            }
        };
    }
    /// <summary>
    /// itemID and discounted are sent as plain ints. discounted is an int rather than a bool, so
    /// whatever number the caller passes reaches the server under "IsDiscounted".
    /// </summary>
    public static request GetWeaponsPurchaseRequestObject(int itemID, int discounted)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_store.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.ItemIDAlias, itemID},
                {RequestParamKeys.IsDiscountedAlias, discounted}
            }
        };
    }

    /// <summary>
    /// The refill type goes out under the generic key "Id" (RefillTpyeAlias), not a refill-specific
    /// name, so the server reads this page's Id as the refill choice.
    /// </summary>
    public static request GetRefillPurchaseRequestObject(int refillTpye)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_AvailstatsRefill.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.RefillTpyeAlias, refillTpye}
            }
        };
    }

    /// <summary>
    /// Sync and mission start share the page gwslot_sync.aspx; missionStart 0 marks a plain stat
    /// sync. Example: GetSyncRequestObject(10, 50, 5) sends CurrentEnergy 10, CurrentHealth 50,
    /// CurrentStamina 5 and missionStart 0, with no opponent id.
    /// </summary>
    public static request GetSyncRequestObject(int energy, int health, int stamina)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_sync.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.SyncMissionStartStatusAlias, 0},
                {RequestParamKeys.SyncEnergyAlias, energy},
                {RequestParamKeys.SyncHealthAlias, health},
                {RequestParamKeys.SyncStaminaAlias, stamina},
                
            }
        };
    }

    /// <summary>
    /// Uses the same page and stat fields as the sync request, but sets missionStart to 1 and adds
    /// opponentGangid. Those two fields are the only difference the server sees between a sync and
    /// a mission start.
    /// </summary>
    public static request GetMissionStartRequestObject(int energy, int health, int stamina, int opponentGangID)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_sync.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.SyncMissionStartStatusAlias, 1},
                {RequestParamKeys.SyncEnergyAlias, energy},
                {RequestParamKeys.SyncHealthAlias, health},
                {RequestParamKeys.SyncStaminaAlias, stamina},
                {RequestParamKeys.OpponentGangIDAlias, opponentGangID}
            }
        };
    }

    /// <summary>
    /// Builds into a local variable because the result field depends on won and is added after the
    /// initializer. Like mission start, it sends missionStart 1, and it adds the kill, experience,
    /// gold and cash gains plus the opponent id. Cash is a double, while the other gains are ints.
    /// </summary>
    public static request GetMissionCompleteRequestObject(int energy, int health, int stamina, int killPoints, int xp,
        int gold, double cash, int opGangID, bool won)
    {
        request reqObj = new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_MissionCompleted.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.SyncMissionStartStatusAlias, 1},
                {RequestParamKeys.SyncEnergyAlias, energy},
                {RequestParamKeys.SyncHealthAlias, health},
                {RequestParamKeys.SyncStaminaAlias, stamina},
                {RequestParamKeys.MissionCompleteKillPointsAlias, killPoints},
                {RequestParamKeys.MissionCompleteXPPointsAlias, xp},
                {RequestParamKeys.MissionCompleteGoldAlias, gold},
                {RequestParamKeys.MissionCompleteCashAlias, cash},
                {RequestParamKeys.OpponentGangIDAlias, opGangID}
            }
        };
        // won becomes gangfightResult 1 and a loss becomes 0. The key is added exactly once on
        // either branch and is absent from the initializer, so it never appears twice. Example:
        // won = false adds gangfightResult 0.
        if (won)
        {
            reqObj.call_params.Add(RequestParamKeys.MissionCompleteResultsAlias, 1);
        }
        else
        {
            reqObj.call_params.Add(RequestParamKeys.MissionCompleteResultsAlias, 0);
        }
        return reqObj;
    }

/// <summary>
/// leaderboardType is sent under "leaderBoardCategory" without any range check, so the server alone
/// decides what values are valid.
/// </summary>
public static request GetLoadLeaderboardRequestObject(int leaderboardType)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_LeadersBoard.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.LeaderboardTypeAlias,leaderboardType}
            }
        };
    }

    /// <summary>
    /// Forwards the purchase's JSON data, signature and order id unchanged, together with
    /// actionType and the fixed market string set below. Any checking of the signature against the
    /// data is left to the page gwslot_InappGoldPurchase.aspx.
    /// </summary>
    public static request GetInAppVerifyRequestObject(int actionType, string jsonData, string signature, string orderID)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_InappGoldPurchase.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.InAppMarketAlias, "google"},
                {RequestParamKeys.InAppActionTypeAlias, actionType},
                {RequestParamKeys.InAppJSONDataAlias,jsonData},
                {RequestParamKeys.InAppSignatureAlias,signature},
                {RequestParamKeys.InAppOrderIDAlias,orderID}
            }
        };
    }

    /// <summary>
    /// calltype goes out under "calltype" and the slots string under "AllSlots", both unvalidated;
    /// the slots string has to be in whatever format the server page expects.
    /// </summary>
    public static request GetUpdateEquippedSlotsRequestObject(int calltype, string slots)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_equipedSlots.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.EquipCallTypeAlias, calltype},
                {RequestParamKeys.EquipCallSlotsAlias, slots}
            }
        };

    }

    /// <summary>
    /// The registration id is sent under "registrationid" alongside the cached gang id, so the gang
    /// data must be loaded before this call.
    /// </summary>
    public static request GetRegisterGCMRequestObject(string regID)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_updateRegistrationId.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.GCMRegisterationIDAlias,regID}
            }
        };
    }

    /// <summary>
    /// Fetches news for the given newsID under the key "newsId".
    /// </summary>
    public static request GetNewsRequestObject(int newsID)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_getNewsUpdates.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.NewsIDAlias,newsID}
            }
        };
    }

    /// <summary>
    /// Same fields as the news fetch; only the page name differs, so the same newsID selects the
    /// entry to remove.
    /// </summary>
    public static request GetDeleteNewsRequestObject(int newsID)
    {
        return new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_deleteNewsUpdates.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId},
                {RequestParamKeys.NewsIDAlias,newsID}
            }
        };
    }

    /// <summary>
    /// Maps the names used by the builders to the literal keys the server reads. Changing a string
    /// here changes the wire key for every builder that uses that constant, while the C# name stays
    /// the same.
    /// </summary>
    public static class RequestParamKeys
    {
        public const string IMEI_Alias = "imeiNumber";
        public const string FbID_Alias = "fbid";
        public const string BuildTypeAlias = "buildType";
        public const string AppTypeAlias = "appType";
        public const string PageNameAlias = "PageName";
        /// <summary>
        /// The server expects the email under "eid", a key that doesn't mirror the constant's name.
        /// </summary>
        public const string EmailAlias = "eid";
        public const string GangNameAlias = "name";
        /// <summary>
        /// TeamIDAlias is sent as "countryid"; the change-name request fills it from
        /// Constants.selected_country_id.
        /// </summary>
        public const string TeamIDAlias = "countryid";
        public const string ISsetOnlycountryAlias = "ISsetOnlycountry";
        public const string GangIDAlias = "gangId";
        public const string AllgangsAlias = "Allgangs";
        public const string ItemIDAlias = "ItemId";
        public const string IsDiscountedAlias = "IsDiscounted";
        /// <summary>
        /// The refill request puts its type under this plain "Id" key.
        /// </summary>
        public const string RefillTpyeAlias = "Id";
        public const string SyncEnergyAlias = "CurrentEnergy";
        public const string SyncHealthAlias = "CurrentHealth";
        public const string SyncStaminaAlias = "CurrentStamina";
        /// <summary>
        /// Only 0 and 1 are sent for this key: 0 for a plain sync, 1 for mission start and mission
        /// complete.
        /// </summary>
        public const string SyncMissionStartStatusAlias = "missionStart";
        public const string SyncMissionTypeAlias = "missionType";
        public const string SyncMissionIDAlias = "missionID";
        public const string MissionCompleteKillPointsAlias = "KillPointsGained";
        public const string MissionCompleteXPPointsAlias = "ExperiencePointsGained";
        public const string MissionCompleteCashAlias = "CashGained";
        public const string MissionCompleteGoldAlias = "GoldGained";
        /// <summary>
        /// Sent as 1 or 0 by the mission-complete builder, depending on its won flag.
        /// </summary>
        public const string MissionCompleteResultsAlias = "gangfightResult";
        public const string LeaderboardTypeAlias = "leaderBoardCategory";
        public const string InAppSignatureAlias = "signature";
        public const string InAppJSONDataAlias = "jsonData";
        public const string InAppActionTypeAlias = "actionType";
        public const string InAppOrderIDAlias = "orderId";
        public const string InAppMarketAlias = "market";
        public const string EquipCallTypeAlias = "calltype";
        public const string EquipCallSlotsAlias = "AllSlots";
        public const string OpponentGangIDAlias = "opponentGangid";
        public const string GCMRegisterationIDAlias = "registrationid";
        public const string NewsIDAlias="newsId";

    }

}
