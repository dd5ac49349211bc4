/*
 * Holds one VIP tier's level, minimum points, daily purchase and reset limits, and extra magatama
 * percentage.
 */
using System;

[Serializable]
public class VipModel
{
    public int id;
	public int level;
	public int min_vip_points;
	public int max_purchase_daily_energy;
	public int daily_raid_tickets;
	public int max_reset_gem_dungeon;
	public int max_reset_cursed_dungeon;
	public int max_purchase_mons;
	public float percentage_additional_magatama;
}
