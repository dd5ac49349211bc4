/*
 * Serializable record of one gem's id, type, level, quantity and child stats.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GemModel
{
    public double gem_id;
    public int gem_type_id;
    public string gem_type_name;
    public int gem_level;
    public int gem_quantity;
    /// <summary>
    /// Starts null unless assigned, since no initializer is given.
    /// </summary>
    public List<GemChildrenStat> children_stat;
}
