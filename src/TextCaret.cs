/*
 * Blinks the attached Image as a text caret by switching its alpha.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class TextCaret : MonoBehaviour
{
		private Image m_Image;

		public void Start ()
		{
			m_Image = GetComponent<Image> ();
		}

		public void Update ()
		{
			float alpha = 0;
			// PingPong over 0 to 0.8 at double time: alpha is 0.6 above 0.4 and 0 otherwise, a 0.8
			// s cycle.
			if (Mathf.PingPong (Time.time * 2, .8f) > .4f) {
				alpha = .6f;
			}

			Color c = m_Image.color;

			c.a = alpha;

			m_Image.color = c;
		}
}
