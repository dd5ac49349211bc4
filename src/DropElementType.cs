/// <summary>What a kill or a chest drops.</summary>
public enum DropElementType
{
    COINS_AND_EQUIPMENT, EQUIPMENT, COINS_AND_POTION, EQUIPMENTCHEST, ESSENCEONLY, COINSONLY
}
