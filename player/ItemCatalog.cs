/*
 * Holds the item data as static lists of SlotItemDO, one list per item type, each entry built by
 * Item. It also holds a separate list of the ids a reel can show. GameplayScene reads the attack
 * ids and the reel ids, and MainMenuScene hands the attack, defense and health lists to the store.
 */
using System.Collections.Generic;

/// <summary>
/// The items the scenes show: what ItemManager and the store hold in their inspectors. Usage values
/// are for 3, 4 and 5 matches.
/// </summary>
public static class ItemCatalog
{
    /// <summary>
    /// Revolver, for example, uses 2, 3 and 6 for 3, 4 and 5 matches and consumes 8 energy.
    /// </summary>
    public static readonly List<SlotItemDO> Attack = new List<SlotItemDO>
    {
        Item("attack_1", "Baseball", GPC.ItemType.attack, 1, 2, 4, 6),
        Item("attack_2", "Knuckle", GPC.ItemType.attack, 1, 2, 4, 6),
        Item("attack_3", "Revolver", GPC.ItemType.attack, 2, 3, 6, 8),
        Item("attack_4", "M4", GPC.ItemType.attack, 2, 4, 6, 8),
        Item("attack_5", "Grenade", GPC.ItemType.attack, 3, 4, 6, 10),
        Item("attack_6", "Mace", GPC.ItemType.attack, 3, 5, 6, 10),
        Item("attack_7", "Chainsaw", GPC.ItemType.attack, 4, 5, 6, 12),
        Item("attack_8", "Launcher", GPC.ItemType.attack, 4, 6, 6, 12)
    };

    public static readonly List<SlotItemDO> Defense = new List<SlotItemDO>
    {
        Item("defense_1", "Helmet", GPC.ItemType.defense, 1, 2, 3, 4),
        Item("defense_2", "Hockey", GPC.ItemType.defense, 1, 2, 3, 4),
        Item("defense_3", "Axe", GPC.ItemType.defense, 2, 3, 4, 6),
        Item("defense_4", "Crossbow", GPC.ItemType.defense, 2, 3, 5, 6)
    };

    /// <summary>
    /// Health and surprise items consume no energy.
    /// </summary>
    public static readonly List<SlotItemDO> Health = new List<SlotItemDO>
    {
        Item("health_1", "Country Flag", GPC.ItemType.health, 10, 20, 30, 0),
        Item("health_2", "Energy Drink", GPC.ItemType.health, 10, 20, 30, 0),
        Item("health_3", "Lucky Bat", GPC.ItemType.health, 15, 25, 40, 0),
        Item("health_4", "Trophy", GPC.ItemType.health, 20, 30, 50, 0)
    };

    public static readonly List<SlotItemDO> SurpriseRun = new List<SlotItemDO>
    {
        Item("surprise_run_1", "Six", GPC.ItemType.surprise_run, 6, 6, 6, 0)
    };

    /// <summary>
    /// ReelItemIds is kept by hand apart from these lists. The wildcards appear only there, and a
    /// new item gets no reel sprite unless its id is added there too.
    /// </summary>
    public static readonly List<SlotItemDO> SurpriseOut = new List<SlotItemDO>
    {
        Item("surprise_out_1", "Out", GPC.ItemType.surprise_out, 2, 4, 6, 0)
    };

    /// <summary>
    /// Every id a reel can land on: the catalog's items, the wildcards and the surprises.
    /// </summary>
    public static readonly string[] ReelItemIds =
    {
        "attack_1", "attack_2", "attack_3", "attack_4", "attack_5", "attack_6", "attack_7", "attack_8",
        "defense_1", "defense_2", "defense_3", "defense_4", "health_1", "health_2", "health_3", "health_4",
        "wildcard_1", "wildcard_2", "wildcard_3", "surprise_run_1", "surprise_out_1"
    };

    /// <summary>
    /// Only attack items get AttackItemType.AttackValue; every other type gets None.
    /// paylineQuantity is {1, 2, 3} for every item, and three, four and five fill usageValue in
    /// that order.
    /// </summary>
    static SlotItemDO Item(string id, string name, GPC.ItemType type, float three, float four, float five, float energy)
    {
        SlotItemDO item = new SlotItemDO();
        item.itemId = id;
        item.optionalName = name;
        item.type = type;
        item.attackType = type == GPC.ItemType.attack ? GPC.AttackItemType.AttackValue : GPC.AttackItemType.None;
        item.paylineQuantity = new[] { 1, 2, 3 };
        item.usageValue = new[] { three, four, five };
        item.energyConsumed = energy;
        return item;
    }
}
