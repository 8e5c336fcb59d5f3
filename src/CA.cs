/*
 * Turns a turn's raw score and damage into the damage a character deals, using that character's
 * strike rate, confidence and batting style. applyPlayerAttributesOnScore first raises confidence
 * on a scoring turn and lowers it on a damaging turn, then pushes the new value to the spinner's
 * confidence bar. It multiplies the score by strike rate and the updated confidence, lets
 * applyStyle add flat style bonuses, subtracts damage, clamps the result at zero and rounds up.
 * The static lookups map the seven character ids to a style, fitness and strike rate, and fall
 * back to the first character's values for any other id.
 */
using UnityEngine;
using System.Collections.Generic;

public class CA
{
    public enum BattingStyle
    {
        Average,
        Heavy_Hitter,
        Aggressive,
        Defensive,
        Intelligent,
        Tactician,
        Resilient
    }

    public enum Fitness
    {
        Injured = 4,
        CoachOverTreadmill = 6,
        ExerciseSometimes = 8,
        GoodEnough = 10,
        iWorkout = 12,
        LivesInGym = 14,
        SteroidsForLife = 16
    }

    public enum StrikeRate
    {
        SwingsBlindly = 7,
        HitsEverythingExceptBall = 8,
        HitsSometimes = 9,
        GoodEnough = 10,
        HitsHard = 11,
        AlmostBoomBoomb = 12,
        BoomBoom = 13
    }

    //Confidence
    public const float CONFIDENCE_INCREMENT_PERCENT = 5f;
    /// <summary>
    /// The loss step for a damaging turn is twice the gain step for a scoring turn, and both are
    /// passed to processConfidence.
    /// </summary>
    public const float CONFIDENCE_DECREMENT_PERCENT = 10f;
    public const float DEFAULT_CONFIDENCE = 1f;
    public const float MIN_CONFIDENCE = 0.1f;
    public const float MAX_CONFIDENCE = 1.8f;
    //Fitness
    public const float BASE_FITNESS = 10f;

    private static Dictionary<string, int> BattingStyles;
    private static Dictionary<string, int> Fitnesses;
    private static Dictionary<string, int> StrikeRates;

    //Decodes the BattingStyle for the Character
    /*
     * Character_01   ==   Average
     * Character_02   ==   Heavy_Hitter
     * Character_03   ==   Aggressive
     * Character_04   ==   Defensive
     * Character_05   ==   Intelligent
     * Character_06   ==   Tactician
     * Character_07   ==   Resilient
     */
    public static BattingStyle getBattingStyle(string charId)
    {
        // Any id outside the seven cases, including null, matches no case and gets Average.
        switch (charId)
        {
            case "Character_01":
                return BattingStyle.Average;
            case "Character_02":
                return BattingStyle.Heavy_Hitter;
            case "Character_03":
                return BattingStyle.Aggressive;
            case "Character_04":
                return BattingStyle.Defensive;
            case "Character_05":
                return BattingStyle.Intelligent;
            case "Character_06":
                return BattingStyle.Tactician;
            case "Character_07":
                return BattingStyle.Resilient;
        }

        return BattingStyle.Average;
    }

    /// <summary>
    /// Fitness rises by 0.2 per character number, from 0.4 for Character_01 to 1.6 for
    /// Character_07; unknown ids get 0.4.
    /// </summary>
    public static float getFitnessValue(string charId)
    {
        switch (charId)
        {
            case "Character_01":
                return 0.4F;
            case "Character_02":
                return 0.6F;
            case "Character_03":
                return 0.8F;
            case "Character_04":
                return 1.0F;
            case "Character_05":
                return 1.2F;
            case "Character_06":
                return 1.4F;
            case "Character_07":
                return 1.6F;
        }

        return 0.4F;
    }

    /// <summary>
    /// Strike rate rises by 0.1 per character number, from 0.7 to 1.3; unknown ids get 0.7.
    /// </summary>
    public static float getStrikeRateValue(string charId)
    {
        switch (charId)
        {
            case "Character_01":
                return 0.7F;
            case "Character_02":
                return 0.8F;
            case "Character_03":
                return 0.9F;
            case "Character_04":
                return 1.0F;
            case "Character_05":
                return 1.1F;
            case "Character_06":
                return 1.2F;
            case "Character_07":
                return 1.3F;
        }

        return 0.7F;
    }

    /// <summary>
    /// Returns the damage dealt as a non-negative whole number. Example: strike rate 0.7,
    /// confidence 1.0 after the update, Intelligent style, score 2 and damage 0 gives 0.7 × 2 × 1.0
    /// = 1.4, plus 0.5 is 1.9, minus 0 rounds up to 2.
    /// </summary>
    public static int applyPlayerAttributesOnScore(SpinnerScript spinner, CharacterBo cBo, int pOriginalTurnScore, int pOriginalTurnDamage)
    {
        float strikeRateValue = cBo.StrikeRate;

        float totalScore = 0;
        float totalDamage = pOriginalTurnDamage;
        float actualDamage = 0;

        // A turn with both score and damage gets the increment and then the decrement, in that
        // order.
        if (pOriginalTurnScore > 0)
        {
            cBo.processConfidence(CONFIDENCE_INCREMENT_PERCENT, true);
            spinner.playerConfidenceBar.setConfidence(cBo.Confidence);
        }

        if (pOriginalTurnDamage > 0)
        {
            cBo.processConfidence(CONFIDENCE_DECREMENT_PERCENT, false);
            spinner.playerConfidenceBar.setConfidence(cBo.Confidence);
        }

        // This reads Confidence after the adjustments above, so this turn's outcome already
        // affects its own multiplier.
        totalScore += strikeRateValue * pOriginalTurnScore * cBo.Confidence;

        applyStyle(cBo.BattingStyle, pOriginalTurnScore, pOriginalTurnDamage, ref totalScore, ref totalDamage);

        // Example: Heavy_Hitter with score 3, damage 1, strike rate 1.0 and confidence 1.0 gives 3
        // + 1 = 4, minus 1 = 3.
        actualDamage = totalScore - totalDamage;

        // Defensive or high-damage turns can push the difference below zero; it is floored here so
        // the result is never negative.
        if (actualDamage < 0)
            actualDamage = 0;

        return (int)Mathf.Ceil(actualDamage);
    }

    /// <summary>
    /// Adjusts the running score and damage in place. The style tests use the raw turn values, not
    /// the scaled score, so the thresholds stay fixed whatever the multipliers are.
    /// </summary>
    private static void applyStyle(BattingStyle pStyle, int pOriginalScore, int pOriginalDamage, ref float totalScore, ref float totalDamage)
    {
        switch (pStyle)
        {
            case BattingStyle.Average:
                break;
            case BattingStyle.Heavy_Hitter:
                if (pOriginalScore > 2)
                    totalScore += 1;
                break;
            case BattingStyle.Aggressive:
                if (pOriginalScore > 0)
                    totalScore += 1;
                if (pOriginalDamage > 0)
                    totalDamage += 1;

                break;
            case BattingStyle.Defensive:
                if (pOriginalScore > 0)
                    totalScore -= 1;
                if (pOriginalDamage > 0)
                    totalDamage -= 1;
                break;
            case BattingStyle.Intelligent:
                if (pOriginalScore > 0)
                    totalScore += 0.5f;
                if (pOriginalDamage > 0)
                    totalDamage -= 0.5f;
                break;
            case BattingStyle.Tactician:
                // Tactician gets its bonus only on an exact score of 1 and its relief only on an
                // exact damage of 1.
                if (pOriginalScore == 1)
                    totalScore += 1;
                if (pOriginalDamage == 1)
                    totalDamage -= 1;
                break;
            case BattingStyle.Resilient:
                if (pOriginalDamage > 0)
                    totalDamage -= 1;
                break;
        }
    }
}
