/*
 * Destroys its game object at startup if the loaded car's name is one of the listed names.
 */
using UnityEngine;

public class DisableOnCarId : MonoBehaviour {

	public string[] CarNames;
	
	void Start () {
	
		bool isDisabled = false;
		
		// LoadCar is one-based, so subtracting one gives the index into CarStates.
		string carname = GlobalInit.CarStates[GlobalInit.GameState.LoadCar - 1].Name;
		
		for(int i = 0; i < CarNames.Length; i++){
		
			if(CarNames[i] == carname){
				isDisabled = true;
				break;
			}
			
		}
		
		if(isDisabled){
			Destroy(this.gameObject);
		}
		
	}
	

}
