/// <summary>A stat a boss can boost for the rest of the fight.</summary>
public enum BoostStat
{
    Strength, Defense
}
