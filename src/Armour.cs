/*
 * Base class for armour pieces: it reports the type name "Armour" and a zero money multiplier, and
 * its stats add up.
 */
using UnityEngine;

[System.Serializable]
public class Armour : Element
{
	public Armour ()
	{
	}

    public override float getMoneyMultiplier()
    {
        return 0f;
    }

    public override string GetElementType ()
	{
		return "Armour";
	}


	/// <summary>
	/// Adds to the current values instead of replacing them, so repeated calls accumulate.
	/// </summary>
	public virtual void SetBaseStats (int DEF, int DEFBASE, int VT, int VTBASE)
	{
		this._VT += VT;
		this._VTB += VTBASE;
		this._DEF += DEF;
		this._DEFB += DEFBASE;
	}
}
