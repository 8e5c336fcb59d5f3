/// <summary>
/// A leaderboard reward notice, handed out once by the server.
/// </summary>
public class LeaderBoardNewsBo
{
    public string message;
    public int coins;
}
