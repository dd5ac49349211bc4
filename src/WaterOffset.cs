/*
 * Scrolls the main texture horizontally with game time at scrollSpeed texture widths per second.
 */
using UnityEngine;

public class WaterOffset : MonoBehaviour
{
	Renderer rend;
	public float scrollSpeed = 0.5f;

	public WaterOffset(){}

	void Start () 
	{
		rend = GetComponent<Renderer> ();
	}

	void Update () 
	{
		// E.g. at 0.5 the texture moves one full width every two seconds.
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
	}
}
