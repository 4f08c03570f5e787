/*
 * Mirrors Keyboard.keyboardString into this Text label each frame, starting from
 * BrGlobals.playerName. With updateKeyboard set, it drops the last character whenever the laid-out
 * label is wider than 330. It switches the ContentSizeFitter to MinSize when the text is empty and
 * to PreferredSize otherwise.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class NameLabelUpdater : MonoBehaviour
{
		public bool updateKeyboard;

		public void Main ()
		{
		}

		/// <summary>
		/// Discards typed edits by resetting the keyboard buffer, the cached name and the label to
		/// the stored player name.
		/// </summary>
		public void RestoreName ()
		{
			Keyboard.keyboardString = BrGlobals.playerName;
			labelName = BrGlobals.playerName;
			txt.text = BrGlobals.playerName;
			
			}

		ContentSizeFitter fitter;
		String labelName;
		RectTransform rT;
		Text txt;

		public void Start ()
		{
			txt = GetComponent<Text>();
			fitter = GetComponent<ContentSizeFitter> ();
			Keyboard.keyboardString = BrGlobals.playerName;
			labelName = BrGlobals.playerName;
			txt.text = BrGlobals.playerName;
        
			rT = GetComponent<RectTransform> ();
		}

		public void Update ()
		{
			// labelName caches the last shown string, so the label is rewritten only when the
			// keyboard buffer changes.
			if (Keyboard.keyboardString.Length >= 0 && !Keyboard.keyboardString.Equals (labelName)) {
				txt.text = Keyboard.keyboardString;
				labelName = Keyboard.keyboardString;
			}
        
			if (updateKeyboard)
            {
				// The width comes from the last layout, so one character is trimmed per frame
				// until the label fits within 330.
				if (rT.rect.width > 330) {
                    Keyboard.keyboardString = Keyboard.keyboardString.Substring(0,Keyboard.keyboardString.Length - 1);
					txt.text = Keyboard.keyboardString;
					labelName = Keyboard.keyboardString;
                }

			}

			if (txt.text.Length == 0) {
				fitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
            }
            else
            {
				fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
		}
}
