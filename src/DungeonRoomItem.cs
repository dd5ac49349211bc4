using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chest room. Arriving brings in a chest (prefab Resources/Chests/Chest) at the enemy spawn
/// point; the player taps it open (Chest), and ChestController drops its contents and clears the
/// room. The navigation tutorial's last room holds the katana chest. Elsewhere the chest's kind is
/// drawn from the dungeon's chest types by their percentages and recorded for the server.
/// </summary>
public class DungeonRoomItem : DungeonRoom
{
    public override void SpawnElement()
    {
        OnboardingController.instance.CheckSwipeNavigation();
        DungeonController.instance.ShowMiniMap(false);

        ChestType chestType = ChestType.ITEM;
        if (OnboardingController.instance.OBState != OnBoardingState.NavigationDungeon)
        {
            chestType = DrawChestType();
        }

        GameObject prefab = Resources.Load<GameObject>("Chests/Chest");
        GameObject chest = Instantiate(prefab, DungeonCombatController.instance._spawnEnemyPosition.position, prefab.transform.rotation);
        chest.GetComponent<Chest>()._ChestType = chestType;
    }

    /// <summary>
    /// Draws one of dungeon_chest_type_list by its percentage (cursed_percentage in a cursed
    /// dungeon) and adds its id to CombatGameController.Idchest. Chest type ids 1 to 4 are COINS,
    /// POTION, ITEM and ESSENCE; with no chest types the chest holds coins.
    /// </summary>
    ChestType DrawChestType()
    {
        List<DungeonChestType> types = Database.instance.dungeonModel.dungeon_chest_type_list;
        bool cursed = DataManager.instance._DungeonType == DungeonType.Cursed;

        float total = 0;
        for (int i = 0; i < types.Count; i++)
        {
            total += cursed ? types[i].cursed_percentage : types[i].percentage;
        }

        float roll = Random.Range(0f, total);
        for (int i = 0; i < types.Count; i++)
        {
            roll -= cursed ? types[i].cursed_percentage : types[i].percentage;
            if (roll <= 0 || i == types.Count - 1)
            {
                CombatGameController.instance.Idchest.Add(types[i].id);
                CombatGameController.instance.LastIDChest = types[i].id;
                return (ChestType)Mathf.Clamp(types[i].id - 1, 0, 3);
            }
        }
        return ChestType.COINS;
    }
}
