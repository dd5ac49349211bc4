/// <summary>A move between rooms; indexes the room's doors (left, top, right, bottom) and DungeonCombatController.PositionScenario.</summary>
public enum DungeonCamDirEnum
{
    LEFT, TOP, RIGHT, BOTTOM
}
