/*
 * Holds an add-gem result: the added gem ids as doubles, the equipment, and an unreclaimed-quest
 * flag.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class AddGemModel
{
    public List<double> gem_id_added_list;
    public EquipmentModel equipment;
    public bool has_quest_unreclaimed;

    public AddGemModel()
    {
        gem_id_added_list = new List<double>();
    }

}
