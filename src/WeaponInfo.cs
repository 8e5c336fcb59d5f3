/// <summary>
/// One entry of the server's catalog; name is the item id used by the scenes, such as "attack_2" or
/// "Character_03", and count is how many the gang owns.
/// </summary>
public class WeaponInfo
{
    public long id;
    public string name;
    public double buyingAmount;
    public int count;
    public int discount;
    public double discountedbuyingAmount;
}
