/*
 * Holds one magic main stat with its quantity, enabled flag and ChildStat children; the
 * constructor is private, so other classes cannot call new on this type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MagicMainStatsModel
{
    public int magic_main_stat_id;
    public string magic_main_stat_name;
    public double quantity;
    public bool is_enable;
    public List<ChildStat> children;

    private MagicMainStatsModel()
    {
        children = new List<ChildStat>();
    }
}
