using UnityEngine;

public class ShowRealFPS : MonoBehaviour
{
	/// <summary>
	/// Static, so all instances share it and the last one to update wins.
	/// </summary>
	public static float FPS = 1;

	// how often should the number update, default is twice a second
	public int UpdatesPerSecond = 2;

	int perfFrames;
	float perfNext;

	public bool DoDisplay = true;
	public int PosX = 10;
	public int PosY = 100;

	void Start()
	{
		this.Update();
	}

	void Update()
	{
		// update per second
		float t = Time.realtimeSinceStartup;

		perfFrames++;

		if( t > perfNext )
		{
			// Frames in one interval, scaled to a second. At 2 updates per second, 31 frames in
			// half a second gives 62 fps. Values come in steps of UpdatesPerSecond.
			FPS = perfFrames * this.UpdatesPerSecond;
			perfFrames = 0;
			// UpdatesPerSecond must be positive. Zero makes perfNext infinite and FPS stops
			// updating.
			perfNext = t + 1.0f / this.UpdatesPerSecond;
		}
	}

	void OnGUI()
	{
		if( this.DoDisplay )
			GUI.Label( new Rect( this.PosX, this.PosY, 50, 30 ), FPS + " fps" );
	}
}
