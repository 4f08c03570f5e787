/*
 * Shows BrGlobals.bestScore in the attached Text, formatted by Sys.NormalizeTextScore, and
 * rewrites it only when the score differs from the last one shown.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ScoreLabelUpdater : MonoBehaviour
{

		/// <summary>
		/// Starts at 0, so a best score of 0 leaves the label's initial text in place.
		/// </summary>
		int labelScore;

		public ScoreLabelUpdater () {}

		public void Start ()
		{      
		}

		public void Update ()
		{
			if (labelScore != BrGlobals.bestScore) {
				GetComponent<Text>().text = Sys.NormalizeTextScore(BrGlobals.bestScore.ToString());
				labelScore = BrGlobals.bestScore;
			}
		}
}
