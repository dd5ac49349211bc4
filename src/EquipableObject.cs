using System;

/// <summary>A usable item (a potion) carried into a dungeon: its quick-use slot, and its kind.</summary>
[Serializable]
public class EquipableObject
{
    public int _position;
    public bool _Equipped;
    /// <summary>The usable item's type id; 0 is an empty slot.</summary>
    public int IDType;
    public UsableItemModel Item;
}
