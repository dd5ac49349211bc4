/*
 * Has the same fields as ChildStat, but child_stat_quantity is a float instead of a double.
 */
using System;

[Serializable]
public class GemChildrenStat
{
    public int child_stat_id;
    public string child_stat_name;
    public float child_stat_quantity;
}
