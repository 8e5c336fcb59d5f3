using System;

/// <summary>
/// The gang's stamina as the server last gave it, refilled by one point every secondsPerPoint of real
/// time up to the maximum. A mission takes stamina on the server.
/// </summary>
public class StaminaManager
{
    private static float staminaValue;
    private static float staminaValueMax;
    private static float secondsPerPoint = 1f;
    private static DateTime setAt = DateTime.UtcNow;

    public static float StaminaValue
    {
        get { return Math.Min(staminaValueMax, staminaValue + (float)(DateTime.UtcNow - setAt).TotalSeconds / secondsPerPoint); }
    }

    public static float StaminaPercentage
    {
        get { return staminaValueMax > 0 ? StaminaValue / staminaValueMax : 0; }
    }

    /// <summary>
    /// Seconds until stamina is full again.
    /// </summary>
    public static float RemainingSeconds
    {
        get { return (staminaValueMax - StaminaValue) * secondsPerPoint; }
    }

    public static void SetStaminaValues(float pValue, float pMax, float pSecondsPerPoint)
    {
        staminaValueMax = pMax;
        secondsPerPoint = pSecondsPerPoint;
        SetStaminaValues(pValue);
    }

    public static void SetStaminaValues(float pValue)
    {
        staminaValue = pValue;
        setAt = DateTime.UtcNow;
    }
}
