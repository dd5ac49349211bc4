/*
 * Cursed floor finish reply. It has no constructor, so its loot list starts null until filled.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FinishCursedDungeonFloorModel
{
    public UserDataModel user_data;
    public List<UsableItemModel> new_reward_usable_items_loot;
    public UserCursedDungeonStatusModel user_cursed_dungeon_status;

}
