using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The splash shown while going into a dungeon. A campaign dungeon is asked from the server
/// first (ServerController.Dungeon); when its model arrives (DungeonWS) the lobby closes and the
/// Dungeon scene loads. The cursed dungeon is already in Database.dungeonModel, so it loads at
/// once.
/// </summary>
public class SplashScreen : MonoBehaviour
{
    /// <summary>True while a requested dungeon is awaited.</summary>
    public bool Waiting;

    UnityAction dungeonListener;

    void OnDestroy()
    {
        if (dungeonListener != null) EventManager.StopListening("DungeonWS", dungeonListener);
    }

    public void LoadDungeon(int id)
    {
        // Listened here rather than in Start: the splash may be hidden before it ever started.
        if (dungeonListener == null)
        {
            dungeonListener = OnDungeon;
            EventManager.StartListening("DungeonWS", dungeonListener);
        }
        gameObject.SetActive(true);
        DataManager.instance.DungeonID = id;
        Database.instance.dungeonModel = null;
        Waiting = true;
        ServerController.instance.Dungeon(id);
    }

    /// <summary>Goes into the cursed dungeon already filled in Database.dungeonModel.</summary>
    public void LoadDungeon()
    {
        gameObject.SetActive(true);
        EnterScene();
    }

    void OnDungeon()
    {
        if (!Waiting) return;
        Waiting = false;
        EnterScene();
    }

    void EnterScene()
    {
        CanvasLobbyController.instance.CloseLobby();
        PermanentCanvasController.instance.LoadDungeonScene();
    }
}
