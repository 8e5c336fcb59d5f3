using System;

/// <summary>
/// The gang's health as the server last gave it, refilled by one point every secondsPerPoint of real
/// time up to the maximum.
/// </summary>
public class HealthManager
{
    private static float healthValue;
    private static float healthValueMax;
    private static float secondsPerPoint = 1f;
    private static DateTime setAt = DateTime.UtcNow;

    public static float HealthValue
    {
        get { return Math.Min(healthValueMax, healthValue + (float)(DateTime.UtcNow - setAt).TotalSeconds / secondsPerPoint); }
    }

    public static float HealthValueMax
    {
        get { return healthValueMax; }
    }

    public static float HealthPercentage
    {
        get { return healthValueMax > 0 ? HealthValue / healthValueMax : 0; }
    }

    /// <summary>
    /// Seconds until health is full again.
    /// </summary>
    public static float RemainingSeconds
    {
        get { return (healthValueMax - HealthValue) * secondsPerPoint; }
    }

    public static void SetHealthValues(float pValue)
    {
        healthValue = pValue;
        setAt = DateTime.UtcNow;
    }

    public static void SetHealthValues(float pValue, float pMax, float pSecondsPerPoint)
    {
        healthValueMax = pMax;
        secondsPerPoint = pSecondsPerPoint;
        SetHealthValues(pValue);
    }
}
