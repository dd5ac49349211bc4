/*
 * Loading screen for entering a dungeon. LoadDungeon shows it and asks the web service for the
 * dungeon, and the answer comes back as an event. Start subscribes to the success and error
 * events. Success hides the error popup and loads the dungeon scene; an error shows the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DemoLoading : MonoBehaviour
{
	public MapDungeonListController mapDungeonListController;
    public UnityAction LoadDungeonListWSListener;
    public UnityAction LoadDungeonWSListener;
    public UnityAction LoadDungeonListErrorWSListener;
    public UnityAction LoadDungeonErrorWSListener;
    public enum ErrorType
    {
        None,
        LoadMap,
        LoadDungeon
    }
    public GameObject ErrorPopup;
	// Use this for initialization
	void Start () 
    {
        LoadDungeonWSListener = FinishLoadDungeon;
        EventManager.StartListening("DungeonWS", LoadDungeonWSListener);

        LoadDungeonErrorWSListener = ErrorLoadDungeon;
        EventManager.StartListening("DungeonErrorWS", LoadDungeonErrorWSListener);
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
    // metodo para cargar la dungeon segun el id indicado

    public void LoadDungeon(int idDungeon)
    {
        // Dungeon id 5 opens the Dojo scene directly, with no web request.
        if (idDungeon == 5)
        {
            SceneManager.LoadScene("Dojo");
            return;
        }
        this.gameObject.SetActive(true);
        // Cleared before the request so the previous dungeon model does not remain while the new
        // one loads.
        Database.instance.dungeonModel = null;

        WebServiceController.instance.Dungeon(idDungeon, DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }

    private void FinishLoadMap()
    {
        ErrorPopup.SetActive(false);
		// Has the list controller refresh the map markers, then hides this loading screen.
		mapDungeonListController.LoadMapMarkers();
        this.gameObject.SetActive(false);
    }

    private void FinishLoadDungeon()
    {
        ErrorPopup.SetActive(false);
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    private void ErrorLoadMap()
    {
        ErrorPopup.SetActive(true);
    }

    private void ErrorLoadDungeon()
    {
        ErrorPopup.SetActive(true);
    }
}
