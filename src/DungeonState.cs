/// <summary>How a dungeon run stands; CombatGameController.SetStateDungeon casts 2, 3 and 4 to Leave, GoHome and Winner.</summary>
public enum DungeonState
{
    Playing, Dead, Leave, GoHome, Winner
}
