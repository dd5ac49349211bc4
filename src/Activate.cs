using UnityEngine;

public class Activate : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Hides this GameObject, so its scripts stop updating until something re-enables it.
	/// </summary>
	public void Desactivate(){
		this.gameObject.SetActive (false);
	}
}
