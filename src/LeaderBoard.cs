/*
 * Holds the leaderboard's row components, assigned in the inspector; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour 
{
	public LeaderBoardItem[] items;

}
