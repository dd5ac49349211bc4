/*
 * Carries user data, the session's mon and essence totals, and equipment looted from two kinds of
 * chest, each kind kept in its own list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ReclaimCursedDungeonModel
{
    public UserDataModel user_data;
    public double cursed_dungeon_session_mon;
    public double cursed_dungeon_session_essence;
    public List<EquipmentModel> equipment_looted_by_dungeon_chest;
    public List<EquipmentModel> equipment_looted_by_cursed_dungeon_chest;

    /// <summary>
    /// Both loot lists start empty; user_data starts null.
    /// </summary>
    public ReclaimCursedDungeonModel()
    {
        equipment_looted_by_dungeon_chest = new List<EquipmentModel>();
        equipment_looted_by_cursed_dungeon_chest = new List<EquipmentModel>();
    }
}
