/// <summary>A dungeon chest's contents; the default is coins only.</summary>
public enum ChestType
{
    COINS, POTION, ITEM, ESSENCE
}
