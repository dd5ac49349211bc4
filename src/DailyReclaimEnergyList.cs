/*
 * Holds one energy reclaim entry; min_hour and max_hour stay strings and are not parsed here.
 */
using System;

[Serializable]
public class DailyReclaimEnergyList
{
    public int id;
    public string min_hour;
    public string max_hour;
    public bool is_reclaimed;
}
