using UnityEngine;
using TMPro;

/// <summary>
/// The visitor that may stop the player leaving a cursed dungeon (CanvasDungeonController.Leave,
/// once a run): it tempts them one floor deeper. It sits on the CanvasDungeonController.NCPCursed
/// panel, which shows the stay screen's 30 s countdown while it is open.
/// </summary>
public class NPCCursed : MonoBehaviour
{
    public TextMeshProUGUI CountdownText;

    public void SetTimeCountdown(string time)
    {
        CountdownText.text = time;
    }

    /// <summary>
    /// Button: the player follows the visitor to the next floor.
    /// </summary>
    public void Accept()
    {
        gameObject.SetActive(false);
        CombatGameController.instance._UICController.CDC.Stay();
    }

    /// <summary>
    /// Button: the player leaves as they meant to, with the chest of the floor reached.
    /// </summary>
    public void Refuse()
    {
        gameObject.SetActive(false);
        CombatGameController.instance.SetStateDungeon((int)DungeonState.GoHome);
    }

    /// <summary>
    /// The countdown ran out: the visitor goes and the player leaves.
    /// </summary>
    public void TimeOut()
    {
        Refuse();
    }
}
