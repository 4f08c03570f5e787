/*
 * Declares an inspector list of scalable RectTransforms; all of its methods are empty.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

[System.Serializable]
public class UploadWindow : MonoBehaviour
{
		public RectTransform[] scalableObjects;

		public void Main ()
		{
		}

		public void Start ()
		{
		}

		public void Update ()
		{

		}
}
