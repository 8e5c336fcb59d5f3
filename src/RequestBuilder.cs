public static class RequestBuilder
{
    /* Function that returns the loging request object*/
    public static request GetLoginRequestObject()
    {
        request reqObj = new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_login.aspx"},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE}
            }
        };
        return reqObj;
    }

    public static request GetRegistrationRequestObject(string email, string gangName)
    {
        request reqObj = new request() {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.PageNameAlias, "gwslot_register.aspx"},
                {RequestParamKeys.EmailAlias, email},
                {RequestParamKeys.GangNameAlias, gangName}
            }
        };

        return reqObj;
    }

    public static request GetUpdateFBwithIMEIRequestObject(string IMEI,string fbid)
    {
        request reqObj = new request()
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
        return reqObj;
    }

    public static request GetChangeNameRequestObject(string gangName, int ISsetOnlycountry)
    {
        request reqObj = new request()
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
        return reqObj;
    }

    public static request GetWeaponsRequestObject()
    {
        request reqObj = new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_getweaponsList.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId}
            }
        };
        return reqObj;
    }

    public static request GetFightersRequestObject()
    {
        request reqObj = new request()
        {
            call_params = {
                {RequestParamKeys.BuildTypeAlias, 3},
                {RequestParamKeys.AppTypeAlias, 2600},
                {RequestParamKeys.PageNameAlias, "gwslot_getFighterlist.aspx" },
                {RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE},
                {RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId}
            }
        };
        return reqObj;
    }
    public static request GetFBFightersRequestObject(string AllGangs)
    {
        request reqObj = new request()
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
        return reqObj;
    }
    public static request GetWeaponsPurchaseRequestObject(int itemID, int discounted)
    {
        request reqObj = new request()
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

        return reqObj;
    }

    public static request GetRefillPurchaseRequestObject(int refillTpye)
    {
        request reqObj = new request()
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

        return reqObj;
    }

    public static request GetSyncRequestObject(int energy, int health, int stamina)
    {
        request reqObj = new request()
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
        return reqObj;
    }

    public static request GetMissionStartRequestObject(int energy, int health, int stamina, int opponentGangID)
    {
        request reqObj = new request()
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
        return reqObj;
    }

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

public static request GetLoadLeaderboardRequestObject(int leaderboardType)
    {
        request reqObj = new request()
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
        return reqObj;
    }

    public static request GetInAppVerifyRequestObject(int actionType, string jsonData, string signature, string orderID)
    {
        request reqObj = new request()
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

        return reqObj;
    }

    public static request GetUpdateEquippedSlotsRequestObject(int calltype, string slots)
    {
        request reqObject = new request()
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

        return reqObject;

    }

    public static request GetRegisterGCMRequestObject(string regID)
    {
        request reqObject = new request()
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

        return reqObject;
    }

    public static request GetNewsRequestObject(int newsID)
    {
        request reqObject = new request()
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

        return reqObject;
    }

    public static request GetDeleteNewsRequestObject(int newsID)
    {
        request reqObject = new request()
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

        return reqObject;
    }

    public static class RequestParamKeys
    {
        public const string IMEI_Alias = "imeiNumber";
        public const string FbID_Alias = "fbid";
        public const string BuildTypeAlias = "buildType";
        public const string AppTypeAlias = "appType";
        public const string PageNameAlias = "PageName";
        public const string EmailAlias = "eid";
        public const string GangNameAlias = "name";
        public const string TeamIDAlias = "countryid";
        public const string ISsetOnlycountryAlias = "ISsetOnlycountry";
        public const string GangIDAlias = "gangId";
        public const string AllgangsAlias = "Allgangs";
        public const string ItemIDAlias = "ItemId";
        public const string IsDiscountedAlias = "IsDiscounted";
        public const string RefillTpyeAlias = "Id";
        public const string SyncEnergyAlias = "CurrentEnergy";
        public const string SyncHealthAlias = "CurrentHealth";
        public const string SyncStaminaAlias = "CurrentStamina";
        public const string SyncMissionStartStatusAlias = "missionStart";
        public const string SyncMissionTypeAlias = "missionType";
        public const string SyncMissionIDAlias = "missionID";
        public const string MissionCompleteKillPointsAlias = "KillPointsGained";
        public const string MissionCompleteXPPointsAlias = "ExperiencePointsGained";
        public const string MissionCompleteCashAlias = "CashGained";
        public const string MissionCompleteGoldAlias = "GoldGained";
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
