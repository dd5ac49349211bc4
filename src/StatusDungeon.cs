/// <summary>A dungeon's result, as the server's id_status: its stars, or 4 when not yet explored.</summary>
public enum StatusDungeon
{
    Failed, OneStar, TwoStar, ThreeStar, UnExplored
}
