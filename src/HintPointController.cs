/*
 * Shows this object's renderer only once the level's zone ID reaches showOnID, rechecking every
 * frame, and destroys the object once the zone ID passes destoryOnIdCleared.
 */
using UnityEngine;

public class HintPointController : MonoBehaviour 
{
	Renderer mesh;
	public int showOnID;
	LevelController levelControl;
	public int destoryOnIdCleared = 20;

	void Start () 
	{
		mesh = gameObject.GetComponent<Renderer>();
		levelControl = GameObject.Find("_logic").GetComponent<LevelController>();
		int currentZoneID = levelControl.zoneID;
		mesh.enabled = currentZoneID >= showOnID ? true : false;
	}
	
	void Update () 
	{
		int currentZoneID = levelControl.zoneID;
		mesh.enabled = currentZoneID >= showOnID ? true : false;

		// Strictly greater: with the default of 20, removal happens at zone 21.
		if(currentZoneID > destoryOnIdCleared)
		{
			Destroy(this.gameObject);
		}
	}
}
