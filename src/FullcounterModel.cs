/*
 * Holds one fullcounter entry's name parts and description; EquipmentModel.fullcounter lists
 * these.
 */
using System;

[Serializable]
public class FullcounterModel
{
    public int id;
    public string name;
    public string last_name;
    public string description;
}
