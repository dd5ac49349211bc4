/*
 * Holds one named child stat and its quantity; EquipmentModel and MagicMainStatsModel keep lists
 * of these.
 */
using System;

[Serializable]
public class ChildStat
{
    public int child_stat_id;
    public string child_stat_name;
    public double child_stat_quantity;
}
