/*
 * Tracks which of four active inventory slots are taken and keeps them in step with
 * AppController's active inventory and InventoryPotions list. Start rebuilds the slot flags from
 * the active inventory; AddObject fills the first free slot and ExecuteAbility frees one.
 */
using UnityEngine;
using System.Collections.Generic; // Required when using Lists

public class StoreObjectManager : MonoBehaviour {

	public static StoreObjectManager instance;

	public bool[] Used = new bool[4];

	void Awake () {
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			// Destroys only this component on a second instance, leaving its GameObject in place.
			Destroy(this);
		}
	}
	
	void Start () {
		CheckUsedInventory ();
	}

	void Update () {
	}

	public bool IsInventoryFull()
	{
		if (AppController.instance.GetInventoryActive ().Length >= 4)
			return true;
		else
			return false;
	}

	public void AddObject(EquipableObject objecte)
	{
		bool Added = false;

		// If all four slots are taken, the object gets no slot but is still appended to
		// InventoryPotions.
		for (int i = 0; i < Used.Length; i++) 
		{
			if (!Added) 
			{
				if (!Used [i]) 
				{
					objecte._position = i;
					Added = true;
					Used [i] = true;
					objecte._Equipped = true;
					AppController.instance.AddInventoryActive (objecte);
				}
			}
		}

		AppController.instance.InventoryPotions.Add (objecte);

	}

	public void ExecuteAbility(int pos)
	{
		if (CombatGameController.instance.CanUseObject ()) 
		{
			for (int i = 0; i < AppController.instance.GetInventoryActive ().Length; i++) 
			{
				if (AppController.instance.GetInventoryActive () [i]._position == pos) 
				{
					AppController.instance.RemoveInventoryActive (i);
				}
			}
			for (int i = 0; i < AppController.instance.InventoryPotions.Count; i++) 
			{
				if (AppController.instance.InventoryPotions [i]._position == pos) 
				{
					AppController.instance.InventoryPotions.RemoveAt (i);
					// Steps back after RemoveAt so the element shifted into index i is checked
					// too.
					i--;
				}
			}

			Used [pos] = false;
		}
	}

	void CheckUsedInventory()
	{
		for (int i = 0; i < AppController.instance.GetInventoryActive ().Length; i++) {
			Used [AppController.instance.GetInventoryActive () [i]._position] = true;
		}
	}
}
