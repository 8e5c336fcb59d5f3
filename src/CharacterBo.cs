using System.Collections.Generic;

/// <summary>
/// A fighter in a match: its reel items, its CA attributes and its confidence.
/// </summary>
public class CharacterBo
{
    private string characterId;
    private List<string> itemsList;
    private float fitness;
    private float strikeRate;
    private CA.BattingStyle battingStyle;
    private float confidence;

    public CharacterBo(string charId, List<string> items, float pFitness, float pStrikeRate, CA.BattingStyle pBattingStyle, float pConfidence)
    {
        characterId = charId;
        itemsList = items;
        fitness = pFitness;
        strikeRate = pStrikeRate;
        battingStyle = pBattingStyle;
        confidence = pConfidence;
    }

    public string CharacterId { get { return characterId; } }
    public List<string> ItemsList { get { return itemsList; } }
    public float Fitness { get { return fitness; } }
    public float StrikeRate { get { return strikeRate; } }
    public CA.BattingStyle BattingStyle { get { return battingStyle; } }
    public float Confidence { get { return confidence; } }
    public float PunchDamage { get { return GPC.getPunchValue(characterId); } }
    public float KickDamage { get { return GPC.getKickValue(characterId); } }

    /// <summary>
    /// Moves confidence by pPercent of CA.DEFAULT_CONFIDENCE, kept within CA.MIN_CONFIDENCE and
    /// CA.MAX_CONFIDENCE: 5 percent adds 0.05.
    /// </summary>
    public void processConfidence(float pPercent, bool increase)
    {
        float change = CA.DEFAULT_CONFIDENCE * pPercent / 100f;
        confidence += increase ? change : -change;

        if (confidence < CA.MIN_CONFIDENCE)
        {
            confidence = CA.MIN_CONFIDENCE;
        }
        else if (confidence > CA.MAX_CONFIDENCE)
        {
            confidence = CA.MAX_CONFIDENCE;
        }
    }
}
