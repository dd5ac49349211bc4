/*
 * Holds a store's reset count, next reset price, magatama balance and wanted-equipment products,
 * and each product wraps an equipment list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OldmanStoreModel 
{
	public int num_resets;
	public double next_reset_price;
	public double user_magatamas;
	public List<ProductEquipmentWanted> product_equipment_wanted_list;

	public OldmanStoreModel () 
	{
		product_equipment_wanted_list = new List<ProductEquipmentWanted> ();
	}
}

[Serializable]
public class ProductEquipmentWanted 
{
	public int id;
	public int slot;
	public int price;
	public int rarity_id;
	public string rarity_name;
	public bool is_purchased;
	public List<EquipmentModel> equipment;

	/// <summary>
	/// equipment starts as an empty list rather than null.
	/// </summary>
	public ProductEquipmentWanted () 
	{
		equipment = new List<EquipmentModel> ();
	}
}
