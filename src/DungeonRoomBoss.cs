using UnityEngine;

/// <summary>
/// The floor's last room: arriving plays the boss's entrance, which then spawns the boss named by
/// Element.
/// </summary>
public class DungeonRoomBoss : DungeonRoom
{
    public override void SpawnElement()
    {
        OnboardingController.instance.CheckSwipeNavigation();
        CombatGameController.instance.BossAppeared(Element);
    }
}
