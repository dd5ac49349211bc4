/// <summary>The equipment slots, in ArmoryController's order: five armour pieces, then the weapon. The names are the icon folders.</summary>
public enum EquipType
{
    Breastplate, Helmet, Gloves, Pants, Boots, Weapon
}
