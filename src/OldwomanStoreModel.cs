/*
 * Holds a second store's reset count, next reset price, mons balance and three product lists for
 * usable items, essence and raid tickets, where each product has a slot, a price and a purchase
 * flag.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OldwomanStoreModel {

	public int num_resets;
	public double next_reset_price;
	public double user_mons;
	public List<ProductUsableItemsModel> product_usable_items_list;
	public List<ProductEssenceModel> product_essence_list;
	public List<ProductRaidTicketModel> product_raid_ticket_list;

	/// <summary>
	/// All three product lists start empty.
	/// </summary>
	public OldwomanStoreModel () 
	{
		product_usable_items_list = new List<ProductUsableItemsModel> ();
		product_essence_list = new List<ProductEssenceModel> ();
		product_raid_ticket_list = new List<ProductRaidTicketModel> ();
	}
}

[Serializable]
public class ProductEssenceModel 
{
	public int id;
	public int slot;
	public string name;
	public int quantity;
	public int price;
	public bool is_purchased;
}

[Serializable]
public class ProductUsableItemsModel 
{
	public int id;
	public int slot;
	public int usable_item_id;
	public string usable_item_name;
	public string usable_item_description;
	public float usable_item_value;
	public int usable_item_level;
    public int id_usable_item_type;
	public string name_usable_item_type;
	public int quantity;
	public int price;
	/// <summary>
	/// is_purchased is an int here, while ProductEssenceModel and ProductRaidTicketModel use a
	/// bool, so code reading it must compare a number.
	/// </summary>
	public int is_purchased;
}

[Serializable]
public class ProductRaidTicketModel
{
    public int id;
    public int slot;
    public string name;
    public int quantity;
    public int price;
    public bool is_purchased;
}
