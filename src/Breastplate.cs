/*
 * Breastplate armour piece: reports its EquipType name, type id 0 and a money multiplier of 0.25.
 */
using System.Xml.Serialization;

using UnityEngine;

[System.Serializable]
public class Breastplate : Armour
{
	public Breastplate ()
	{
	}

	public override string GetElementType ()
	{
		return EquipType.Breastplate.ToString ();
	}

	public override int GetTypeID ()
	{
		return 0;
	}

    public override float getMoneyMultiplier()
    {
        return 0.25f;
    }
}
