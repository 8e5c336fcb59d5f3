/// <summary>
/// A subset of gangBO's fields, with the country field spelled countryid rather than CountryID.
/// </summary>
public class fightersBo
{
    public int GangId;
    public string name;
    public int Level;
    public int countryid;
    public int selectedchracterId;
}
