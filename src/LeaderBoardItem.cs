/*
 * One leaderboard row, with UI Text fields for a name and a score.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardItem : MonoBehaviour 
{
	public Text Name;
	public Text Score;
}
