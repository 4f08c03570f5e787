/*
 * Runs a click-through tutorial that belongs to one mission, one car and either easy or normal
 * mode. Start removes the object unless the mode, mission, car and stored "FirstStart" progress
 * all match, then hides the pages and waits for the object named "camera". When the car's
 * "chassie" collider enters, the camera moves to a fixed view, the car is held by heavy drag, and
 * after one second Update shows page 0 with its caption. Each click on the current page moves to
 * the next; a click on the last page restores the HUD, camera and drag, stores progress one past
 * tutorialIndex and destroys the zone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialZone : MonoBehaviour 
{
	/// <summary>
	/// Place of this zone in the stored tutorial order: with a stored value of 3 and index 2 the
	/// zone is removed at Start, while a stored value of 2 lets it run.
	/// </summary>
	public int tutorialIndex = 2;
	public int missionLink = 1;
	public int carLink = 1;
	public GUITexture[] tutorialBox;
	/// <summary>
	/// Matched to tutorialBox by index, so captions[i] gives the text and pixel offset for page i
	/// and needs at least as many entries.
	/// </summary>
	public tutorialBoxCaption[] captions;
	public Font captionFontLD;
	public Font captionFontHD;
	public Transform CamPos;
	public Transform CamTargetPos;
	public bool enableTargetMovement;
	/// <summary>
	/// Share of the glide covered per second, so 0.3 takes about 3.3 seconds.
	/// </summary>
	public float moveTargetTimeFactor = 0.3f;
	public Transform moveTargetSmoothTo;
	public bool isEasyTutorial;
	public float newFov = 60f;
	[Serializable]
	public class tutorialBoxCaption
	{
		public Vector2 PxArrange;
		public string English;
		public string German;
		public string French;
		public string Russian;
	}

	private bool cameraConnected;
	private bool hd;
	private bool tutorialStarted;
	private bool tutorialFinished;
	private GUIText aText;
	private int tIndex;
	private CameraController camControl;

	private void Start ()
	{
		for (int i = 0; i < tutorialBox.Length && tutorialBox != null; i++) 
		{
			if(tutorialBox[i] != null)
				tutorialBox[i].enabled = false;
		}
		// The zone stays only when its isEasyTutorial flag matches the loaded mode.
		bool isEasy = GlobalInit.GameState.LoadAsEasy == 1;
		if(isEasyTutorial && !isEasy)
			Destroy(gameObject);
		else if(!isEasyTutorial && isEasy)
			Destroy(gameObject);
		else if(GlobalInit.GameState.LoadMission == missionLink && GlobalInit.GameState.LoadCar == carLink)
		{
			// With no key yet, the value is set to 1 and the tutorial begins as on any start
			// before its index.
			if(!PlayerPrefs.HasKey("FirstStart"))
				PlayerPrefs.SetInt("FirstStart",1);
			if(PlayerPrefs.GetInt("FirstStart") > tutorialIndex)
				Destroy(gameObject);
			else
			{
				hd = GlobalInit.Setting.IsHD;
				// A single GUIText is reparented to each page as it is shown and destroyed when
				// the last page is clicked away.
				aText = new GameObject("attachedText").AddComponent<GUIText>();
				foreach (GUITexture g in tutorialBox) 
				{
					g.enabled = false;
				}
				StartCoroutine (findCam ());
			}
		}
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Polls once per frame until an object named "camera" exists; Update and OnTriggerEnter both
	/// wait on cameraConnected, so nothing starts before this ends.
	/// </summary>
	private IEnumerator findCam ()
	{
		while(!GameObject.Find("camera")) yield return new WaitForEndOfFrame();
			camControl = GameObject.Find("camera").GetComponent<CameraController>();
		cameraConnected = true;
	}
		
	private void Update () 
	{
		if(!tutorialFinished && tutorialStarted && cameraConnected)
		{
			// Page 0 is shown on the first frame after tutorialStarted, because wait only sets the
			// flag.
			if(tIndex == 0 && !tutorialBox[0].enabled)
				enablePage(tIndex);
			if(Input.GetMouseButtonDown(0))
			{
				// Only clicks inside the current page's texture count; clicks elsewhere are
				// ignored.
				if(tutorialBox[tIndex].HitTest(Input.mousePosition))
				{
					if(tIndex < tutorialBox.Length-1)
					{
						tIndex ++;
						enablePage(tIndex);
					}
					else
					{
						tutorialBox[tIndex].enabled = false;
						Destroy(aText.gameObject);
						GameObject.Find("Car").GetComponent<MobileCarController>().hudVisibility(true);
						// Overwritten below by tutorialIndex+1, so the stored progress
						// becomes one past this zone and Start removes it next time.
						PlayerPrefs.SetInt("FirstStart",2);
						print("tut finish");
						// Releasing the fixed view and setting drag back to 0 undo what
						// OnTriggerEnter and wait applied.
						camControl.switchToStatic = false;
						camControl.applySettings(false);
						GameObject.Find("Car").GetComponent<Rigidbody>().drag = 0;
						GameObject.Find("Car").GetComponent<Rigidbody>().angularDrag = 0;
						PlayerPrefs.SetInt("FirstStart",tutorialIndex+1);
						tutorialFinished = true;
					}
				}
			}
		}
		// This also runs in the same frame as the last click, so the zone is removed at once.
		if(tutorialFinished)
			Destroy(gameObject);
	}


	/// <summary>
	/// Only colliders on the "chassie" layer start the tutorial, the first one while the camera
	/// is not yet fixed; the camera switches to the fixed view at once.
	/// </summary>
	private void OnTriggerEnter (Collider other)
	{
		if(!tutorialFinished && cameraConnected && !camControl.switchToStatic && other.gameObject.layer == LayerMask.NameToLayer("chassie"))
		{
			camControl.switchToStatic = true;
			camControl.transform.position = CamPos.position;
			camControl.camTarget = CamTargetPos;
			camControl.overrideFov(newFov);
			StartCoroutine (wait ());

		}
	}

	/// <summary>
	/// The car gets drag 120 after 0.5 s, the pages start after 1 s in total, and only then does
	/// the optional target glide begin.
	/// </summary>
	IEnumerator wait () 
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("Car").GetComponent<Rigidbody>().drag = 120;
		GameObject.Find("Car").GetComponent<Rigidbody>().angularDrag = 120;
		yield return new WaitForSeconds(0.5f);
		tutorialStarted = true;
		if(enableTargetMovement)
			StartCoroutine(moveTarget()); 
	}

	private void enablePage (int index)
	{
		GameObject.Find("Car").GetComponent<MobileCarController>().hudVisibility(false);
		// Only the previous page is hidden, since pages are shown strictly in order from 0.
		if(index > 0)
			tutorialBox[index-1].enabled = false;
		tutorialBox[index].enabled = true;
		aText.transform.parent = tutorialBox[index].transform;
		aText.transform.position = new Vector3(0,0,1000);
		// In HD the offset is scaled by 2.15, so (100, 40) becomes (215, 86).
		aText.pixelOffset = !hd ? captions[index].PxArrange : new Vector2(captions[index].PxArrange.x * 2.15f,captions[index].PxArrange.y * 2.15f);
		aText.alignment = TextAlignment.Left;
		aText.anchor = TextAnchor.UpperLeft;
		aText.font = !hd ? captionFontLD : captionFontHD;
		// English is both required and the fallback: if it is empty, no text is set and an error
		// is logged; if another language's field is empty, the English text is used.
		if(captions[index].English.Length > 0)
		{
			string lang = GlobalInit.Setting.SysLang;
			switch (lang)
			{
			case "English" : 
				aText.text = captions[index].English;
				break;
			case "German" : 
				aText.text = captions[index].German.Length > 0 ? captions[index].German : captions[index].English;
				break;
			case "French" : 
				aText.text = captions[index].French.Length > 0 ? captions[index].French : captions[index].English;
				break;
			case "Russian" : 
				aText.text = captions[index].Russian.Length > 0 ? captions[index].Russian : captions[index].English;
				break;
			default :	
				aText.text = captions[index].English;
				break;
			}
		}
		else
			Debug.LogError ("Emtpy field @element"+index+" detected! Please fill it.");
	}

	/// <summary>
	/// Moves CamTargetPos in a straight line from where it is to moveTargetSmoothTo; moveTime grows
	/// by deltaTime times the factor each frame, and Vector3.Lerp clamps it, so the last step lands
	/// exactly on the target.
	/// </summary>
	private IEnumerator moveTarget ()
	{
		Vector3 origine = CamTargetPos.position;
		Vector3 target = moveTargetSmoothTo.position;
		float moveTime = 0;
		while(moveTime < 1)
		{
			moveTime += Time.deltaTime * moveTargetTimeFactor;
			CamTargetPos.position = Vector3.Lerp (origine,target,moveTime);
			yield return new WaitForEndOfFrame();
		}
	}
}
