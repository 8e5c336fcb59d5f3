/// <summary>
/// Coins a leaderboard position earns, as held in LeaderBoard's reward lists.
/// </summary>
public class LeaderboarRewardBO
{
    public int position;
    public int coins;
}
