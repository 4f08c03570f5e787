/*
 * Rotates the attached RectTransform about z each frame, using an angle that Sys.StepAngle
 * computes from elapsed time, angle and speed.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LoadIndicator : MonoBehaviour
{
		public float angle = 45;
		public float speed = 10;

		public void Main ()
		{
		}

		public void Start ()
		{

		}

		public void Update ()
		{
			
			var an = Sys.StepAngle (Time.time * -angle * speed, -angle);
			var euler = ((RectTransform)GetComponent (typeof(RectTransform))).localEulerAngles;
			// Only z is replaced, so any x and y rotation is kept.
			euler.z = an;
			GetComponent<RectTransform>().localEulerAngles =  euler;

		}

}
