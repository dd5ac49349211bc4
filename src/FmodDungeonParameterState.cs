/// <summary>The dungeon music's states; each indexes the scenario's parameter list.</summary>
public enum FmodDungeonParameterState
{
    explore, figth, die, silence, victory_normal, victory_elite, outro, boss, boss_normal_phase_1,
    boss_normal_phase_2, boss_normal_phase_3, boss_elite_phase_2, boss_elite_phase_3, dungeon_chest
}
