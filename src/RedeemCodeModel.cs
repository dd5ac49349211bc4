/*
 * Carries a status, an id, the mons, magatama and essence rewards, and looted equipment with user
 * data; only equipment_looted starts empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RedeemCodeModel
{
    public int status;
    public int id;
    public double reward_mons;
    public double reward_magatamas;
    public double reward_essence;
    public List<EquipmentModel> equipment_looted;
    public UserDataModel user_data;

    public RedeemCodeModel()
    {
        equipment_looted = new List<EquipmentModel>();
    }
}
