/*
 * Breakdown result: ids of deleted equipment, held as doubles, plus the user's data snapshot.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class BreakdownModel
{
    public List<double> deleted_equipment_id_list;
    public UserDataModel user_data;


    public BreakdownModel()
    {
        deleted_equipment_id_list = new List<double>();
    }
}
