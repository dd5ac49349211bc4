/*
 * Chest store listing, whose private constructor seeds the product list as empty.
 */
using System.Collections.Generic;
using System;


[Serializable]
public class GetChestStoreModel
{
    public List<ProductChestList> product_chest_list;
    private GetChestStoreModel()
    {
        product_chest_list = new List<ProductChestList>();
    }
}

/// <summary>
/// One chest product priced in mons and magatamas at three quantities: single, x10 and x25. An
/// optional free pull is limited by a cooldown in minutes and by a daily cap set against
/// count_daily_free_attemps.
/// </summary>
[Serializable]
public class ProductChestList
{
    public int id;
    public string name;
    public string description;
    public double mons_price;
    public double mons_price_x10;
    public double mons_price_x25;
    public double magatama_price;
    public double magatama_price_x10;
    public double magatama_price_x25;
    public bool has_free_option;
    public int minutes_cooldown_free_option;
    public int max_daily_free_attemps; 
    public int min_level;
    public int min_id_equipment_rarity;
    public int guaranteed_id_equipment_rarity;
    public int count_daily_free_attemps;

    public List<CurrentFreeAttempModel> current_free_attemp;

    public ProductChestList()
    {
        current_free_attemp = new List<CurrentFreeAttempModel>();
    }
}

/// <summary>
/// Timer of one free attempt: the expiry as plain and local strings, plus the seconds remaining.
/// </summary>
[Serializable]
public class CurrentFreeAttempModel
{
    public string expired_timestamp;
    public string expired_timestamp_local;
    public float remaining_seconds;
}
