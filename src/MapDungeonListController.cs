/*
 * Passes map interactions on to the lobby canvas and the tutorial, and shows or hides individual
 * map markers.
 */
using UnityEngine;

public class MapDungeonListController : MonoBehaviour
{
	public MapMarker[] mapMarkerList;
	public CanvasLobbyController CLC;
	public TutorialController TC;
	// Use this for initialization
	void Start () 
	{
		
	}
	public void LoadMapMarkers(){
        CLC.CheckStateCampaign ();
	}

	public void ShowEnterDungeon(int id){
		CLC.GotoEnterDungeon(id);
		TC.CheckPopUpEnterDungeon ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Hides a marker by its array position, whereas ShowMapMarker finds markers by dungeon id.
	/// </summary>
	public void HiddenMapMarker(int pos){
		mapMarkerList [pos].gameObject.SetActive (false);
	}
	public void ShowMapMarker(int idDungeon){
		for (int i = 0; i < mapMarkerList.Length; i++)
        {
			// Every marker with a matching id is shown; no marker is hidden here.
			if (mapMarkerList [i].idDungeon == idDungeon) {
				mapMarkerList [i].gameObject.SetActive (true);
			}
        }

	}
}
