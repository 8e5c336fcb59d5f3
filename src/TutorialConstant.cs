/*
 * Fixed reel outcomes, where each table holds five rows of three item names. getRandomFixedResult
 * picks SURPRISESIX, SIMPLERUNS, CHAINSAWENERGY or OUT with equal odds; NOTHING and BOOSTER3 are
 * not returned by it.
 */
using UnityEngine;

public class TutorialConstant  {

    public static readonly string[,] NOTHING = new string[,]{
    {"attack_1","attack_4","defense_1"},
    {"surprise_run_1","health_1","attack_4"},
    {"attack_2","attack_1","defense_1"},
    {"surprise_out_1","attack_3","health_1"},
    {"defense_1","attack_4","health_1"}
    };


    public static readonly string[,] BOOSTER3 = new string[,]{
    {"attack_1","attack_4","defense_1"},
    {"health_1","surprise_out_1","attack_4"},
    {"health_1","attack_1","defense_1"},
    {"health_1","attack_3","surprise_run_1"},
    {"defense_1","attack_4","surprise_out_1"}
    };

    /// <summary>
    /// Column 1 holds attack_3 in four of the five rows.
    /// </summary>
    public static readonly string[,] SIMPLERUNS = new string[,]{
    {"attack_1","attack_3","defense_1"},
    {"health_2","attack_3","surprise_out_1"},
    {"health_1","attack_3","defense_1"},
    {"attack_1","attack_3","health_1"},
    {"defense_1","health_1","attack_1"}
    };

    /// <summary>
    /// Column 1 holds surprise_out_1 in four of the five rows.
    /// </summary>
    public static readonly string[,] OUT = new string[,]{
    {"attack_1","surprise_out_1","surprise_run_1"},
    {"health_2","surprise_out_1","attack_2"},
    {"health_1","surprise_out_1","attack_3"},
    {"attack_1","surprise_out_1","attack_2"},
    {"defense_1","attack_1","health_1"}
    };

    /// <summary>
    /// Column 1 holds surprise_run_1 in all five rows.
    /// </summary>
    public static readonly string[,] SURPRISESIX = new string[,]{
    {"attack_1","surprise_run_1","defense_1"},
    {"health_2","surprise_run_1","attack_3"},
    {"health_1","surprise_run_1","defense_1"},
    {"attack_3","surprise_run_1","surprise_out_1"},
    {"defense_1","surprise_run_1","defense_2"}
    };

    /// <summary>
    /// Rows 1 to 3 hold energy_2 in column 0 and attack_4 in column 1.
    /// </summary>
    public static readonly string[,] CHAINSAWENERGY = new string[,]{
        {"attack_1","attack_3","defense_1"},
        {"energy_2","attack_4","attack_3"},
        {"energy_2","attack_4","defense_1"},
        {"energy_2","attack_4","health_1"},
        {"defense_1","attack_3","health_1"}
    };


    public static string[,] getRandomFixedResult() 
    {

        // The integer form of Random.Range excludes its upper bound, so this yields 0 to 3 with
        // equal odds.
        int randValue = UnityEngine.Random.Range(0, 4);
        if (randValue == 0)
        {
            return TutorialConstant.SURPRISESIX;
        }
        else if (randValue == 1)
        {
            return TutorialConstant.SIMPLERUNS;
        }
        else if (randValue == 2)
        {
            return TutorialConstant.CHAINSAWENERGY;
        }
        else if (randValue == 3)
        {
            return TutorialConstant.OUT;
        }
        else
        {
            return TutorialConstant.SURPRISESIX;
        }
    }


}
