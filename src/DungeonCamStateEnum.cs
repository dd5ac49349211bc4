/// <summary>Whether the dungeon camera is moving between rooms.</summary>
public enum DungeonCamStateEnum
{
    STOP, MOVING
}
