/*
 * Links an equipment id to a character id; id_equipment is a double, the same type as
 * EquipmentModel.equipment_id.
 */
using System;

[Serializable]
public class EquipmentEquippedModel
{
    public double id_equipment;
    public int id_character;
}
