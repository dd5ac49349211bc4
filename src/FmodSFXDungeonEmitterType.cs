/// <summary>The dungeon's sound effects; each indexes FmodDungeonController.sfxStudioEventEmitterList.</summary>
public enum FmodSFXDungeonEmitterType
{
    /// <summary>
    /// NONE is 0, the default of an unset field of this type, and the members after it count on
    /// from 1, so inserting or reordering any entry changes the list slot each name picks.
    /// </summary>
    NONE,
    FCStun, FCDragonKiss, FCCharge, FCCounterAttack, FCLifeCounterAttack, FCHealing, FCShield, FCExtraAttack,
    FCExtraVelocity, FCSteal, FCLifeSteal, FCUltraBlock, FCWitchTime,
    PlayerBlockPerfect, PlayerBeginBlock, PlayerRecievingSmashDamage, PlayerRecievingCutDamage, PlayerRecievingMagicDamage,
    BossExclamation, BossSpawn, BossDeath, EnemySpawn, EnemyBleed, EnemyDeath,
    /// <summary>
    /// A new effect added after the last member keeps every earlier value, and so the slot each one
    /// indexes, unchanged.
    /// </summary>
    DungeonChestTap, DungeonChestOpen, PayaSakoRecovery, PayaSakoWeak, TanukiHitStone, GenericExplodeCoins
}
