/*
 * Destroys its game object at startup when the global quality setting is at or below the threshold
 * that the chosen level maps to.
 */
using UnityEngine;



public class DisableAtQualityState : MonoBehaviour {

public DisableAtQualityState.DisableAtQuality disableAtQuality;
private int qualityTreshold;


	void Start(){
		
		switch(disableAtQuality){
			
			case DisableAtQualityState.DisableAtQuality.Never:
				qualityTreshold = -1;
				break;
			case DisableAtQualityState.DisableAtQuality.Low:
				qualityTreshold = 0;
				break;
			case DisableAtQualityState.DisableAtQuality.Normal:
				qualityTreshold = 1;
				break;
			case DisableAtQualityState.DisableAtQuality.High:
				qualityTreshold = 2;
				break;
			
		}
		
		if(GlobalInit.Setting.Quality <= qualityTreshold){
			Debug.Log("[DisableAtQualityState]: '" + name + "' destoryed due quality '" + disableAtQuality.ToString() + "'");
			Destroy(this.gameObject);	
		}
		
		
	}

	
public enum DisableAtQuality{
	Never,
	Low,
	Normal,
	High,
}
}
