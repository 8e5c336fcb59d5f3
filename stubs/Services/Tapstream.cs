// Stand-in for the install-tracking SDK (Tapstream): logs.
using UnityEngine;

public static class Tapstream
{
    public class Config { }

    public static void Create(string accountName, string developerSecret, Config config) =>
        Debug.Log("[tapstream] Create(" + accountName + ")");
}
