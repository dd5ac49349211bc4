/*
 * Reply to the tutorial equipment purchase: the looted equipment list, which starts empty, and the
 * user data.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class BuyEquipmentTutorialModel
{
    public List<EquipmentModel> equipment_looted;
    public UserDataModel user_data;


    public BuyEquipmentTutorialModel()
    {
        equipment_looted = new List<EquipmentModel>();
    }

}
