using UnityEngine;

/// <summary>
/// A room with one enemy, named by Element: arriving starts the fight music and brings the enemy
/// in, which DungeonCombatController assigns to the player 1.5 s later.
/// </summary>
public class DungeonRoomEnemy : DungeonRoom
{
    public override void SpawnElement()
    {
        OnboardingController.instance.CheckSwipeNavigation();
        FmodDungeonController.instance.PlayFight();
        CombatGameController.instance.PC.ExecuteParticle("AparitionEnemy");
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemySpawn);
        DungeonCombatController.instance.SpawnEnemy("Enemies/" + Element);
    }
}
