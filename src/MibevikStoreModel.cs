/*
 * Defines store price and product records: per-attempt prices for buying mons and energy, magatama
 * and subscription products, and a wrapper holding both product lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BuyMonsPriceModel
{
    public int id;
    /// <summary>
    /// num_attemps pairs each price with an attempt count, as in DungeonResetPriceModel.
    /// </summary>
    public int num_attemps;
    public double price;
    public double mons;
}

[Serializable]
public class BuyEnergyPriceModel
{
    public int id;
    public int num_attemps;
    public double price;
    public double energy;
}

[Serializable]
public class ProductMagatamaModel
{
    public int id;
    public string name;
    public string description;
    public int quantity;
    public int total_quantity;
    public float price;
    public bool is_hot;
    public int vip_points;
}

[Serializable]
public class ProductSubscriptionModel
{
    public int id;
    public string name;
    public string description;
    /// <summary>
    /// Gem amounts, bonus, days and vip_points are ints here, while
    /// DailySubscriptionModel.daily_gems_quantity is a double.
    /// </summary>
    public int daily_gems_quantity;
    public int bonus;
    public int total_gems_quantity;
    public int vip_points;
    public float price;
    public bool is_hot;
    public int days;
    public int remaining_days;
    public bool is_buyed;
}

[Serializable]
public class InAppPurchaseListModel
{
    public List<ProductMagatamaModel> product_magatama_list;
    public List<ProductSubscriptionModel> product_subscription_list;

    /// <summary>
    /// Both product lists start empty, so callers can iterate them without null checks.
    /// </summary>
    public InAppPurchaseListModel()
    {
        product_magatama_list = new List<ProductMagatamaModel>();
        product_subscription_list = new List<ProductSubscriptionModel>();
    }
}
