using UnityEngine; 

public class RotGuiTest : MonoBehaviour
{
	public Texture2D ProgressIconLD, ProgressIconHD;

	public float offset = 50;
	public float degPerSec = 125.0f;
	private float angle;
	private Rect myRect;
	private Texture2D myTex;

	void Start(){
		// The HD icon sits farther from the bottom-right corner, 2.15 times the offset, e.g. 107.5
		// px with the default 50.
		myTex = (GlobalInit.Setting.IsHD ? ProgressIconHD : ProgressIconLD );
		myRect = (GlobalInit.Setting.IsHD ? 
			new Rect(Screen.width - myTex.width - offset*2.15f, Screen.height - myTex.height - offset*2.15f, myTex.width, myTex.height)
			: new Rect(Screen.width - myTex.width - offset, Screen.height - myTex.height - offset, myTex.width, myTex.height) );
	}

	void OnGUI()
	{
		// angle is calculated from timer
		angle = Time.time * degPerSec;
		// do the rotating
		print (myRect);
		// RotateAroundPivot changes GUI.matrix for everything drawn after it, so it must be
		// restored or later GUI would be rotated too.
		Matrix4x4 savedMatrix = GUI.matrix; // save the current matrix
		GUIUtility.RotateAroundPivot(angle, myRect.center); // rotates with pivot on center
		GUI.DrawTexture(myRect, myTex);
		GUI.matrix = savedMatrix; // restore the saved matrix
	}
}
