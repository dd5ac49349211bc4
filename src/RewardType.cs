/// <summary>Which reward the reward screen shows.</summary>
public enum RewardType
{
    Dungeon, Cursed, Chest, Auto, Code
}
