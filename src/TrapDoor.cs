using UnityEngine;

/// <summary>
/// The trap door on the boss room's altar (DungeonCombatController.Altar), the floor's exit. The
/// boss's death opens it; using it, or entering the boss room while it is open, ends the floor.
/// Each scenario has its own altar, so whether it is open comes from
/// CombatGameController.BossDefeated.
/// </summary>
public class TrapDoor : MonoBehaviour
{
    /// <summary>Its "Open" bool shows the door open.</summary>
    public Animator DoorAnimator;
    /// <summary>Hint that the door can be tapped.</summary>
    public GameObject TapHint;

    /// <summary>
    /// Opens the door once the boss is dead.
    /// </summary>
    public void Activate()
    {
        DoorAnimator.SetBool("Open", true);
        TapHint.SetActive(true);
        CombatGameController.instance._UICController.ExecuteParticleCanvas("TapAltar");
    }

    /// <summary>
    /// The player uses the door, or enters the boss room: once the boss is dead this ends the floor
    /// (CombatGameController.CheckIsRoomBoss); before that the door stays shut.
    /// </summary>
    public void CheckPress()
    {
        bool open = CombatGameController.instance.BossDefeated;
        DoorAnimator.SetBool("Open", open);
        if (open && !CombatGameController.instance.EndDungeon)
        {
            TapHint.SetActive(false);
            CombatGameController.instance.CheckIsRoomBoss();
        }
    }

    void OnMouseDown()
    {
        CheckPress();
    }
}
