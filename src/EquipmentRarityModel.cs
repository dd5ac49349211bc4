/*
 * Describes one rarity tier's factor, max improve level and essence breakdown;
 * LoginModel.equipment_rarity lists these.
 */
using System;

[Serializable]
public class EquipmentRarityModel
{
    public int id;
    public string name;
    public double factor;
    public int max_level_improve;
    public double essence_breakdown;
}
