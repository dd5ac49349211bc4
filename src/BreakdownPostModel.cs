/*
 * Data posted for a breakdown: the user id, the token and the ids of the equipment to break down.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class BreakdownPostModel
{
    public double id_user;
    public string token;
    public List<double> id_equipment_list;

    public BreakdownPostModel()
    {
        id_equipment_list = new List<double>();
    }
}
