using System;
using Newtonsoft.Json;
using UnityEngine;

public class ServerConstants
{
    /// <summary>
    /// The status numbers of the server's replies; CallFailed is also what a call gets when no
    /// readable reply arrives.
    /// </summary>
    public enum ResponceStatusCodes
    {
        CallFailed = 0,
        Success = 1,
        StoreNotEnoughGold = 2,
        NotEnoughStamina = 3,
        NotEnoughHealth = 4
    }

    public static string IMEI_VALUE
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    /// <summary>
    /// Base URL of the game server, from the SLOTS_SERVER_URL setting; the page name is appended.
    /// </summary>
    public static string SERVER_URL
    {
        get { return Environment.GetEnvironmentVariable("SLOTS_SERVER_URL") ?? "http://127.0.0.1:5080/"; }
    }

    public static T GetValueFromJSON<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    public static string GetJSONFromObjectNoEncryption(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }
}
