/*
 * Chest drop reply: looted equipment, user data, the daily free-attempt count and the current
 * free-attempt timers. Its private constructor seeds both lists as empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class DropEquipmentFromChestModel
{
    public List<EquipmentModel> equipment_looted;
    public UserDataModel user_data;
    public int count_daily_free_attemps;
    public List<CurrentFreeAttempModel> current_free_attemp;

    private DropEquipmentFromChestModel()
    {
        equipment_looted = new List<EquipmentModel>();
        current_free_attemp = new List<CurrentFreeAttempModel>();
    }
}
