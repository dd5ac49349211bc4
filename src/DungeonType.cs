/// <summary>The kind of dungeon being played. Campaign, Normal and OnBoarding are one kind under three names.</summary>
public enum DungeonType
{
    Campaign = 0,
    Normal = Campaign,
    OnBoarding = Campaign,
    Cursed = 1
}
