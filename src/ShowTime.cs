/*
 * Shows the difficulty, the mission and the time since level load minus the LevelController start
 * offset in this GUIText, refreshing each frame until the level finishes.
 */
using UnityEngine;
using System;

public class ShowTime : MonoBehaviour
{
	string difficulty = string.Empty;
	LevelController lc;
	
	void Start()
	{
		lc = GameObject.Find("_logic").GetComponent<LevelController>();
		difficulty = (GlobalInit.GameState.LoadAsEasy == 1) ? "[EASY] " : "[NORMAL] ";
	}
	
	void Update() {
		if(!lc.levelHasFinished)
			GetComponent<GUIText>().text = difficulty+"["+GlobalInit.GameState.LoadMission+"] "+TimeSpan.FromSeconds( 
							(Time.timeSinceLevelLoad-lc.startTimeOffset) ).ToString();
	}
}
