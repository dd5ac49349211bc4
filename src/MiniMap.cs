using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// The minimap panel (DungeonController._MiniMap). It is shown between fights, when the player
/// picks the next room, and hidden while something happens in a room.
/// </summary>
public class MiniMap : MonoBehaviour
{
    /// <summary>Shows the floor being played, counted from 1.</summary>
    public TextMeshProUGUI FloorText;

    /// <summary>
    /// Shows the map at full size when the floor starts.
    /// </summary>
    public void StartMiniMap()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
        FloorText.text = "Floor " + (AppController.instance._DInf._Floor + 1).ToString();
    }

    /// <summary>
    /// Pops the map in and gives the room moves back to the player: after a fight, an empty room or
    /// a chest, the camera's input was off.
    /// </summary>
    public void ActiveMiniMap()
    {
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        transform.DOScale(1f, 0.15f);
        DungeonController.instance.camera.CanSpam = true;
        DungeonController.instance.camera.SetInput();
    }

    public void OffMiniMap()
    {
        gameObject.SetActive(false);
    }
}
