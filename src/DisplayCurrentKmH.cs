/*
 * Each GUI pass, shows the drivetrain speed as a rounded number and tints the text from white
 * toward red as the engine rpm rises.
 */
using UnityEngine;



public class DisplayCurrentKmH : MonoBehaviour {

public GameObject CarObject;
public Unit MphOrKmh;
/// <summary>
/// Set once in Start: 3.6 turns metres per second into km/h, and 2.237 turns them into mph.
/// </summary>
private float factor;
private float digitalSpeedVelo;
private float absVelo;
private Drivetrain drivetrain;



	void Start () {
	
		drivetrain = CarObject.GetComponent<Drivetrain>();
	
		if(MphOrKmh == Unit.Kmh){
			factor = 3.6f;
		}else{
			factor = 2.237f;
		}
	
	}
	
	
	void OnGUI () {
		
		// The absolute value keeps reversing speed from showing as a negative number.
		absVelo = Mathf.Abs(drivetrain.velo);
		digitalSpeedVelo = absVelo * factor;
		
		GetComponent<GUIText>().text = string.Empty + Mathf.Round(digitalSpeedVelo);
		
		Color start_Color = new Color(1.000f, 1.000f, 1.000f,0.8f);
		Color end_Color = new Color(1.000f, 0.000f, 0.245f, 0.8f);
		
		
		float rpmRange = drivetrain.maxRPM - drivetrain.minRPM;
		
		float lerpValue = (drivetrain.rpm - rpmRange) / (drivetrain.maxRPM - rpmRange);
		
		// Color.Lerp clamps lerpValue to 0..1, so rpm outside that span holds the white or red end
		// colour.
		GetComponent<GUIText>().material.color = Color.Lerp(start_Color, end_Color, lerpValue);

	}
	
	
	public enum Unit{
		
		Kmh,
		Mph,
		
	}
	
}
