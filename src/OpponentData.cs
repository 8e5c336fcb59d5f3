using System.Collections.Generic;

/// <summary>
/// The opponent's gang and equipped slots, as the mission start reply gives them.
/// </summary>
public class OpponentData
{
    public gangBO objGang;
    public List<slotsBo> slotsList = new List<slotsBo>();
}
