using System.Collections.Generic;

/// <summary>
/// The paylines of the 3x5 result grid: in each row, the runs over reels 0-4, 0-3, 1-4, 0-2, 1-3 and
/// 2-4, longest first. Each payline is a list of [row, reel] cells.
/// </summary>
public class Patterns
{
    private static readonly int[][] RUNS = { new[] { 0, 4 }, new[] { 0, 3 }, new[] { 1, 4 }, new[] { 0, 2 }, new[] { 1, 3 }, new[] { 2, 4 } };
    private const string WILDCARD = "wildcard";

    public static readonly int[][][] Pat5 = createPaylines();

    private static int[][][] createPaylines()
    {
        List<int[][]> lines = new List<int[][]>();
        for (int row = 0; row < 3; row++)
        {
            foreach (int[] run in RUNS)
            {
                List<int[]> cells = new List<int[]>();
                for (int reel = run[0]; reel <= run[1]; reel++)
                {
                    cells.Add(new[] { row, reel });
                }
                lines.Add(cells.ToArray());
            }
        }
        return lines.ToArray();
    }

    /// <summary>
    /// Checks row rule-1 of Result [row, reel] and returns the index in Pat5 of its longest run of one
    /// item, with the item and the run length in mfd; wildcards stand for any item, but a run of
    /// wildcards alone is no match. Returns GPC.NO_PATTERN_FOUND when the row has no run.
    /// </summary>
    public static int checkRules(int rule, string[,] Result, out MatchFoundDO mfd)
    {
        mfd = null;
        int first = (rule - 1) * RUNS.Length;
        for (int p = first; p < first + RUNS.Length; p++)
        {
            string item = null;
            bool isMatch = true;
            foreach (int[] cell in Pat5[p])
            {
                string id = Result[cell[0], cell[1]];
                if (id.StartsWith(WILDCARD))
                {
                    continue;
                }
                if (item == null)
                {
                    item = id;
                }
                else if (item != id)
                {
                    isMatch = false;
                    break;
                }
            }

            if (isMatch && item != null)
            {
                mfd = new MatchFoundDO(item, Pat5[p].Length);
                return p;
            }
        }
        return GPC.NO_PATTERN_FOUND;
    }
}
