using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops what an enemy, a boss or a chest leaves (DungeonCombatController._CC), from the dungeon's
/// reward lists, then lets the player move on: the room becomes clean. Equipment drops as loot
/// bags that fly to the HUD; the pieces themselves come from the server when the floor ends, from
/// the ids and rarities recorded here.
/// </summary>
public class ChestController : MonoBehaviour
{
    /// <summary>What was dropped, as the server's finish calls take it.</summary>
    [System.Serializable]
    public class DropedRewards
    {
        public List<RewardEquipmentListPostModel> DropedEquipment = new List<RewardEquipmentListPostModel>();
        /// <summary>Gem type ids.</summary>
        public List<int> Gems = new List<int>();
        /// <summary>Usable item ids, one entry per item.</summary>
        public List<int> UsableItem = new List<int>();
    }

    /// <summary>Drops from enemies and the boss.</summary>
    public DropedRewards _DropedEquipment = new DropedRewards();
    /// <summary>Equipment from chests; the server takes only their rarities.</summary>
    public DropedRewards _DropedEquipmentChest = new DropedRewards();

    /// <summary>
    /// COINS_AND_EQUIPMENT (an enemy): maybe a piece of equipment, by the rarity percentages, and
    /// each usable item and gem by its own percentage; the coins were added by
    /// DungeonCombatController.AddMoney. EQUIPMENT (the boss): a piece for sure, plus the same item
    /// and gem rolls. COINS_AND_POTION, EQUIPMENTCHEST, ESSENCEONLY, COINSONLY: the chests, with
    /// the dungeon's chest coins and a usable item, a piece of equipment, the chest essence or the
    /// chest coins. The navigation tutorial's katana chest drops nothing here: the server gives the
    /// katana. Afterwards the room becomes clean.
    /// </summary>
    public void DropElements(Vector3 position, DropElementType type)
    {
        if (OnboardingController.instance.OBState != OnBoardingState.NavigationDungeon)
        {
            DungeonModel dungeon = Database.instance.dungeonModel;
            switch (type)
            {
                case DropElementType.COINS_AND_EQUIPMENT:
                    DropEquipment(position, false, _DropedEquipment);
                    DropUsableItems();
                    DropGems();
                    break;
                case DropElementType.EQUIPMENT:
                    DropEquipment(position, true, _DropedEquipment);
                    DropUsableItems();
                    DropGems();
                    break;
                case DropElementType.COINS_AND_POTION:
                    DungeonCombatController.instance._ChestMons += (int)dungeon.chest_reward_mon;
                    DropPotion();
                    break;
                case DropElementType.EQUIPMENTCHEST:
                    DropEquipment(position, true, _DropedEquipmentChest);
                    break;
                case DropElementType.ESSENCEONLY:
                    DungeonCombatController.instance._ChestEssence += (int)dungeon.chest_reward_essence;
                    break;
                case DropElementType.COINSONLY:
                    DungeonCombatController.instance._ChestMons += (int)dungeon.chest_reward_mon;
                    break;
            }
            CombatGameController.instance._UICController.ActMoney();
        }

        DungeonController.instance.CooldownActivate();
    }

    /// <summary>
    /// Draws a rarity from drop_equipment_rarity_percentage. A roll out of 100 may fall past every
    /// rarity, and then nothing drops; a sure drop rolls within the rarities' total.
    /// </summary>
    DropEquipmentRarityPercentageModel DrawRarity(bool sure)
    {
        List<DropEquipmentRarityPercentageModel> rarities = Database.instance.dungeonModel.drop_equipment_rarity_percentage;
        double total = 0;
        for (int i = 0; i < rarities.Count; i++)
        {
            total += rarities[i].percentage;
        }

        double roll = Random.Range(0f, sure ? (float)total : 100f);
        for (int i = 0; i < rarities.Count; i++)
        {
            roll -= rarities[i].percentage;
            if (roll < 0 || (sure && i == rarities.Count - 1))
            {
                return rarities[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A random piece of reward_equipment_list in a drawn rarity: recorded in rewards, shown as an
    /// undiscovered drop (AppController._DropedElements, _DropedBags) and thrown out as a bag. A
    /// chest's piece needs only its rarity, so a dungeon listing no pieces (a cursed floor) still
    /// drops one from a chest.
    /// </summary>
    void DropEquipment(Vector3 position, bool sure, DropedRewards rewards)
    {
        List<RewardEquipmentListRowModel> pieces = Database.instance.dungeonModel.reward_equipment_list;
        DropEquipmentRarityPercentageModel rarity = DrawRarity(sure);
        if (rarity == null || (pieces.Count == 0 && rewards != _DropedEquipmentChest))
        {
            return;
        }

        Element element = new Element();
        element.RarityID = rarity.id_rarity;
        element._Rarity = rarity.name;
        element.Name = rarity.name;
        int idBase = 0;
        if (pieces.Count > 0)
        {
            RewardEquipmentListRowModel piece = pieces[Random.Range(0, pieces.Count)];
            idBase = piece.id_equipment_base;
            element.Name = piece.equipment_base_name;
            element.IDType = DataManager.instance.GetIDTypeEquipmentLocal(piece.equipment_type_id);
            element.SET = piece.equipment_set_id;
            element.IDResources = piece.id_equipment_base.ToString();
        }
        rewards.DropedEquipment.Add(new RewardEquipmentListPostModel(idBase, rarity.id_rarity));
        AppController.instance._DropedElements.Add(element);
        AppController.instance._DropedBags.Add(element);

        GameObject prefab = Resources.Load<GameObject>("Loot/Bag");
        GameObject bag = Instantiate(prefab, position, prefab.transform.rotation);
        bag.GetComponent<bagmovement>().rarity = rarity.name;
    }

    /// <summary>
    /// Each usable item of the dungeon drops with its own percentage.
    /// </summary>
    void DropUsableItems()
    {
        List<RewardUsableItemListRowModel> items = Database.instance.dungeonModel.reward_usable_item_list;
        for (int i = 0; i < items.Count; i++)
        {
            if (Random.Range(0f, 100f) < items[i].percentage)
            {
                AddUsableItem(items[i]);
            }
        }
    }

    /// <summary>
    /// A potion chest holds one usable item, drawn by the items' percentages.
    /// </summary>
    void DropPotion()
    {
        List<RewardUsableItemListRowModel> items = Database.instance.dungeonModel.reward_usable_item_list;
        double total = 0;
        for (int i = 0; i < items.Count; i++)
        {
            total += items[i].percentage;
        }

        double roll = Random.Range(0f, (float)total);
        for (int i = 0; i < items.Count; i++)
        {
            roll -= items[i].percentage;
            if (roll < 0 || i == items.Count - 1)
            {
                AddUsableItem(items[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Records the item for the server and shows it among the drops (type 6).
    /// </summary>
    void AddUsableItem(RewardUsableItemListRowModel item)
    {
        _DropedEquipment.UsableItem.Add(item.id_usable_item);

        Element element = new Element();
        element.IDObject = item.id_usable_item;
        element.Name = item.name;
        element.IDType = 6;
        AppController.instance._DropedElements.Add(element);
    }

    /// <summary>
    /// Each gem type of the dungeon drops with its own percentage.
    /// </summary>
    void DropGems()
    {
        List<RewardGemsListRowModel> gems = Database.instance.dungeonModel.reward_gems_list;
        for (int i = 0; i < gems.Count; i++)
        {
            if (Random.Range(0f, 100f) < gems[i].percentage)
            {
                _DropedEquipment.Gems.Add(gems[i].gem_type_id);
            }
        }
    }
}
