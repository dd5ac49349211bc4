/*
 * Fuse reply: the equipment, the sacrificed pieces and the user data. It has no constructor, so
 * the sacrifice list starts null.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FuseModel
{
    public EquipmentModel equipment;
    public List<EquipmentToSacrificeModel> equipment_to_sacrifice_list;
    public UserDataModel user_data;
}

[Serializable]
public class EquipmentToSacrificeModel
{
    public double id;
    public int id_rarity;
    public double id_equipment_base;
    public int id_color_type;
}
