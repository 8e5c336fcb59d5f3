/// <summary>
/// One equipped slot: 1-4 attack, 5-6 health, 7-8 defense.
/// </summary>
public class slotsBo
{
    public int slot;
    public int itemId;
    public string Itemname;
}
