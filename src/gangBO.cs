/// <summary>
/// The player's gang as the server keeps it. Field names are the JSON keys of the server's replies.
/// </summary>
public class gangBO
{
    public int GangId;
    public string name;
    public int CountryID;
    public int Level;
    /// <summary>
    /// Catalog id of the selected character: characters are items of the server's catalog.
    /// </summary>
    public int selectedchracterId;
    public int warwons;
    /// <summary>
    /// 1 once the gang has registered for online fights.
    /// </summary>
    public int ispvpactive;
    public string pictureUrl;
    public string FBInviteToken;
    public int coins;
    public int xp;
}
