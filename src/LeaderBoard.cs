/*
 * Holds the leaderboard as LoadLeaderboard reads it from a reply: the top countries, seconds left
 * on the daily and weekly boards, user counts, and the reward per position on each board.
 */
using System.Collections.Generic;

public class LeaderBoard
{
    public List<countriesBO> listTopCountriesList = new List<countriesBO>();
    public double dailyRemainingSeconds;
    public double WeeklyRemainingSeconds;
    public long count;
    public int TotalUserCount;
    public List<LeaderboarRewardBO> dilyRewardLeaderBoard = new List<LeaderboarRewardBO>();
    public List<LeaderboarRewardBO> WeeklyRewardLeaderBoard = new List<LeaderboarRewardBO>();
    public List<LeaderboarRewardBO> MonthlyRewardLeaderBoard = new List<LeaderboarRewardBO>();
}
