/// <summary>What the lobby does when it opens after a dungeon: nothing, continue or retry.</summary>
public enum DungeonStateTemp
{
    Normal, Continue, Retry
}
