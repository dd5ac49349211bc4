/*
 * Pairs a num_attemps count with a price; LoginModel.dungeon_reset_price_list holds a list of
 * these.
 */
using System;

[Serializable]
public class DungeonResetPriceModel
{
    public int id;
    public int num_attemps;
    public double price;
}
