using System;
using System.Collections.Generic;

/// <summary>
/// An item as the game holds it: an equipment piece (slots 0-4 armour in EquipType order, 5 the
/// weapon) or a usable item reward (type 6), with its stats in the Stats fields.
/// </summary>
[Serializable]
public class Element : Stats
{
    public int ID;
    public double IDObject;
    public string IDResources;
    public int SET;
    public bool _Equipped;
    public string _Rarity;
    public int RarityID;
    public string Name;
    public int IDType;
    public List<MagicSecondaryModel> _MagicSecondary = new List<MagicSecondaryModel>();
    /// <summary>The full-counter abilities the piece grants (FullcounterModel.id).</summary>
    public List<FullcounterModel> _FullCounter = new List<FullcounterModel>();

    public virtual float getMoneyMultiplier()
    {
        return 1f;
    }

    public virtual string GetElementType()
    {
        return IDType <= (int)EquipType.Weapon ? ((EquipType)IDType).ToString() : "Item";
    }

    public virtual int GetTypeID()
    {
        return IDType;
    }

    /// <summary>
    /// An equipment piece as an Element. Its main strength, defense and vitality are the parent
    /// values and their children the child values, as CharacterStats.FillEquipmentStats sums them;
    /// enabled magic main stats and gems add their points to the parent of their stat and their
    /// children to its child values (the Plus fields for strength, defense and vitality).
    /// </summary>
    public static Element FromEquipment(EquipmentModel e)
    {
        Element element = new Element();
        element.ID = (int)e.equipment_base_id;
        element.IDObject = e.equipment_id;
        element.IDResources = e.equipment_base_id.ToString();
        element.SET = e.equipment_set_id;
        element.RarityID = e.equipment_rarity_id;
        element._Rarity = e.equipment_rarity_name;
        element.Name = e.equipment_base_name;
        element.IDType = DataManager.instance.GetIDTypeEquipmentLocal(e.equipment_type_id);
        element._LVL = e.equipment_level;
        element._MagicSecondary = new List<MagicSecondaryModel>(e.magic_secondary_stats);
        element._FullCounter = new List<FullcounterModel>(e.fullcounter);

        element._STR = e.equipment_strength;
        element._DEF = e.equipment_defense;
        element._VT = e.equipment_vitality;
        foreach (ChildStat child in e.equipment_strength_children)
        {
            element._STRB += (int)child.child_stat_quantity;
        }
        foreach (ChildStat child in e.equipment_defense_children)
        {
            element._DEFB += (int)child.child_stat_quantity;
        }
        foreach (ChildStat child in e.equipment_vitality_children)
        {
            element._VTB += (int)child.child_stat_quantity;
        }

        foreach (MagicMainStatsModel magic in e.magic_main_stats)
        {
            if (!magic.is_enable)
            {
                continue;
            }
            element.AddParent(magic.magic_main_stat_name, (int)magic.quantity);
            foreach (ChildStat child in magic.children)
            {
                element.AddChild(magic.magic_main_stat_name, child.child_stat_name, child.child_stat_quantity);
            }
        }

        foreach (GemModel gem in e.gem)
        {
            element.AddParent(gem.gem_type_name, gem.gem_quantity);
            if (gem.children_stat == null)
            {
                continue;
            }
            foreach (GemChildrenStat child in gem.children_stat)
            {
                element.AddChild(gem.gem_type_name, child.child_stat_name, child.child_stat_quantity);
            }
        }
        return element;
    }

    /// <summary>Adds points to the parent value of the stat named (strength, defense, vitality, ...).</summary>
    void AddParent(string stat, int points)
    {
        switch (StatKey(stat))
        {
            case "str": _STR += points; break;
            case "def": _DEF += points; break;
            case "vit": _VT += points; break;
            case "dex": _DX += points; break;
            case "pre": _PR += points; break;
            case "pow": _PW += points; break;
            case "luc": _LCK += points; break;
            case "blo": _BLCK += points; break;
        }
    }

    /// <summary>
    /// Adds a child value of the stat named. Luck, power and block have two children each, told
    /// apart by the child's name (evasion / critical, full counter / critical, spike / time).
    /// </summary>
    void AddChild(string stat, string child, double quantity)
    {
        string name = (child ?? "").ToLowerInvariant();
        switch (StatKey(stat))
        {
            case "str": _STRPlus += (int)quantity; break;
            case "def": _DEFPlus += (int)quantity; break;
            case "vit": _VTPlus += (int)quantity; break;
            case "dex": _AtkSpeed += quantity; break;
            case "pre": _FCTime += quantity; break;
            case "pow":
                if (name.Contains("counter") || name.Contains("full")) _EFC += quantity;
                else _MC += quantity;
                break;
            case "luc":
                if (name.Contains("evasion")) _EV += quantity;
                else _CRTPer += quantity;
                break;
            case "blo":
                if (name.Contains("spike")) _SPKDMG += quantity;
                else _BLCKTime += quantity;
                break;
        }
    }

    static string StatKey(string stat)
    {
        string name = (stat ?? "").Trim().ToLowerInvariant();
        return name.Length < 3 ? name : name.Substring(0, 3);
    }
}
