/*
 * Carries user data and a list of equipment; the list starts empty and user_data starts null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LootKatanaTutorialModel
{
    public UserDataModel user_data;
    public List<EquipmentModel> new_reward_equipment_loot;

    public LootKatanaTutorialModel()
    {
        new_reward_equipment_loot = new List<EquipmentModel>();
    }
}
