/*
 * Shows a localized loading caption with a percentage while a scene loads in the background. Start
 * picks the caption text and font from the global settings, decides the scene name, mutes audio
 * and launches Loader. Update redraws the caption every frame using the progress field that Loader
 * writes. Loader holds scene activation until the async progress passes 0.85, then counts the
 * shown percentage up to 100 before letting the scene switch.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingController : MonoBehaviour {

	[Serializable]
	public class Caption{
		public string English;
		public string German;
		public string French;
		public string Russian;
	}

	public string LevelToLoad="world";

	public bool UnloadAll = false;
	public bool applyQualityLevel = false;

	public bool isLevelLoader=false;

	public bool CnVac = false;
	
	// Settings
	public Font FontLD;
	public int FontLdOffset=0;
	public Font FontMD;
	public int FontMdOffset=0;	
	public Font FontHD;
	public int FontHdOffset=0;
	
	public Caption caption;
	
	GUIText dynamicText;
	String defaultText;
	
	private AsyncOperation	asyncOp;
	int progress;
		
	void Start () {
		dynamicText = new GameObject("dynamicTextField").AddComponent<GUIText>();
		dynamicText.alignment=TextAlignment.Center;
		dynamicText.anchor=TextAnchor.UpperCenter;
		
		
		String lng = GlobalInit.Setting.SysLang;
				
		switch (lng) {
			case "English":
				dynamicText.text=caption.English;
				break;
			case "German":
				// An empty translation falls back to the English caption, and French and Russian
				// follow the same rule.
				dynamicText.text=(caption.German.Length>0)?caption.German:caption.English;
				break;
			case "French":
				dynamicText.text=(caption.French.Length>0)?caption.French:caption.English;
				break;
			case "Russian":
				dynamicText.text=(caption.Russian.Length>0)?caption.Russian:caption.English;
				break;
			default:
				dynamicText.text=caption.English;
				break;
		}
		
		string mode = GlobalInit.Setting.SizeMode();
		int defOffset=0;
		switch (mode) {
			case "ld":
				dynamicText.font=FontLD;
				defOffset=FontLdOffset;
				break;
			case "md":
				dynamicText.font=FontMD;
				defOffset=FontMdOffset;
				break;
			case "hd":
				dynamicText.font=FontHD;
				defOffset=FontHdOffset;
				break;
			default:
				dynamicText.font=FontLD;
				defOffset=FontLdOffset;
				break;
		}
		
		// Keeps the bare caption so Update can append the current percentage each frame instead of
		// growing the text.
		defaultText=dynamicText.text;
		dynamicText.pixelOffset=new Vector2(Screen.width*0.5f,Screen.height*0.3f);
		
		if (isLevelLoader) {
			// LoadCar is read as one-based, so a LoadCar of 1 reads CarStates[0] and loads
			// "world_" plus that car's Name.
			LevelToLoad="world_"+GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name;
		}
		
		if (CnVac) {
			GlobalInit.GameState.VAC++;
		}
		
		AudioListener.volume=0; // Turn Off sounds.
		
		StartCoroutine(Loader());
	}
	
	void Update () {
	    dynamicText.text=defaultText+" "+progress.ToString()+"%";
    }
    	
	IEnumerator Loader() {
		if (UnloadAll) {
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		if (applyQualityLevel) {
			QualitySettings.SetQualityLevel(GlobalInit.Setting.Quality);
		}
		yield return new WaitForSeconds(1);
		asyncOp = Application.LoadLevelAsync(LevelToLoad);
		asyncOp.allowSceneActivation = false;
		while (true) {
            // While activation is held back, Unity's reported progress stops at 0.9, so waiting
            // for 1 here would never end.
            if (asyncOp.progress >= 0.85f){
                yield return new WaitForSeconds(1.5f);
                break;
            }
            // The clamp keeps the display at 1% or more, so a progress of 0.004 rounds to 0 but
            // shows 1%.
            progress = Mathf.Clamp(Mathf.RoundToInt(asyncOp.progress * 100), 1, 100);
            yield return new WaitForEndOfFrame();
            progress = Mathf.Clamp(Mathf.RoundToInt(asyncOp.progress * 100), 1, 100);
        }
		// Counts up by 1 every 0.05 s, so going from 85% to 100% takes about 0.75 s.
		while (progress < 100) {
			progress ++;
			yield return new WaitForSeconds(0.05f);
		}
		asyncOp.allowSceneActivation = true;
    }
    
}
