/*
 * Lets the player resize the on-screen driving controls. Two counter widgets each have a minus
 * zone and a plus zone that change the stored button-size and wheel-size steps. Gas, brake and
 * reverse textures and the wheel rectangle are sized from those steps. Start lays everything out
 * and then hides it, while SetActivity shows or hides every part and gates click handling in
 * Update. OnGUI draws the wheel, rotated, from the shared EmulatedSteerWheel state while its draw
 * flag is set.
 */
using UnityEngine;

public class SetupControlSizes : MonoBehaviour
{
	[System.Serializable]
	public class EmulatedUiButton
	{
		public GUITexture Graphic;
		public GUIText Message;
		
		public void Visible(bool state)
		{
			if( Graphic ) Graphic.enabled = state;
			if( Message ) Message.enabled = state;
		}
		
		public void TextMsgReplace(string msg)
		{
			if( Message ) Message.text = msg;
		}
	}
	
	[System.Serializable]
	public class EmulatedSteerWheel
	{
		[HideInInspector] public bool held = false;
		[HideInInspector] public bool draw = false;
		
		[HideInInspector] public Vector2 cornerOffset = Vector2.zero;
		[HideInInspector] public Vector2 deltaPivot = Vector2.zero;
		[HideInInspector] public float size;
		[HideInInspector] public float angle = 0f, tempAngle;
		[HideInInspector] public Vector2 texCenter;
		[HideInInspector] public Rect placement;
		
		public Texture2D texture;
	}
	
	public EmulatedUiButton ButtonScaleButtons = null;
	public EmulatedUiButton ButtonScaleWheel = null;
	public GUITexture Gas = null;
	public GUITexture Brake = null;
	public GUITexture Reverse = null;
	public EmulatedSteerWheel Wheel = null;
	/// <summary>
	/// Mirrors the last SetActivity call; clicks are ignored while it is false.
	/// </summary>
	bool actionState = false;
	
	void Start()
	{
		loadInterface();
		// loadInterface sets Wheel.draw to true, so this call must follow it to start hidden.
		this.SetActivity(false);
	}
	
	public void SetActivity(bool state)
	{
		// Recomputes sizes from the current settings before the parts appear.
		if(state) updateInterface();
		ButtonScaleButtons.Visible(state);
		ButtonScaleWheel.Visible(state);
		actionState = state;
		Wheel.draw = state;
		Reverse.enabled = state;
		Brake.enabled = state;
		Gas.enabled = state;
	}
	
	void Update()
	{
		// Acts on button release, and the layout is recomputed after any release, even one outside
		// both widgets.
		if(actionState && Input.GetMouseButtonUp(0))
		{
			if(ButtonScaleButtons.Graphic.HitTest(Input.mousePosition))
			{
				// The outer 30% on each side are the minus and plus zones, and the middle 40%
				// changes nothing.
				float buttonWidth = ButtonScaleButtons.Graphic.pixelInset.width * 0.3f;
				// Assumes the inset is centred on the transform, whose position is a fraction of
				// the screen. With x 0.5, screen width 800 and inset width 200, x is 400 - 100 =
				// 300, so minus spans 300 to 360 and plus spans 440 to 500.
				Rect placement = new Rect(
					this.axisToPixel(ButtonScaleButtons.Graphic.transform.position.x, Screen.width, 
					ButtonScaleButtons.Graphic.pixelInset.width * 0.5f),
					this.axisToPixel(ButtonScaleButtons.Graphic.transform.position.y, Screen.height, 
					ButtonScaleButtons.Graphic.pixelInset.height * 0.5f),
					ButtonScaleButtons.Graphic.pixelInset.width, 
					ButtonScaleButtons.Graphic.pixelInset.height);
				Rect subButton = new Rect(placement.x, placement.y, buttonWidth, placement.height);
				Rect addButton = new Rect(placement.x + (placement.width - buttonWidth), placement.y, buttonWidth, placement.height);
				
				if(subButton.Contains(Input.mousePosition))
					GlobalInit.Setting.ControlButtonSize--;
				else if(addButton.Contains(Input.mousePosition))
					GlobalInit.Setting.ControlButtonSize++;
				// Values of zero or below print as they are, such as "-2", and positive ones get a
				// sign, such as "+3".
				ButtonScaleButtons.TextMsgReplace((GlobalInit.Setting.ControlButtonSize <= 0) ? 
								GlobalInit.Setting.ControlButtonSize.ToString() : "+"+GlobalInit.Setting.ControlButtonSize.ToString());
			}
			
			// Same zone layout as above, applied to the wheel-size step.
			if(ButtonScaleWheel.Graphic.HitTest(Input.mousePosition))
			{
				float buttonWidth = ButtonScaleWheel.Graphic.pixelInset.width * 0.3f;
				Rect placement = new Rect(
					this.axisToPixel(ButtonScaleWheel.Graphic.transform.position.x, Screen.width, 
					ButtonScaleWheel.Graphic.pixelInset.width * 0.5f),
					this.axisToPixel(ButtonScaleWheel.Graphic.transform.position.y, Screen.height, 
					ButtonScaleWheel.Graphic.pixelInset.height * 0.5f),
					ButtonScaleWheel.Graphic.pixelInset.width, 
					ButtonScaleWheel.Graphic.pixelInset.height);
				Rect subButton = new Rect(placement.x, placement.y, buttonWidth, placement.height);
				Rect addButton = new Rect(placement.x + (placement.width - buttonWidth), placement.y, buttonWidth, placement.height);
				
				if(subButton.Contains(Input.mousePosition))
					GlobalInit.Setting.ControlWheelSize--;
				else if(addButton.Contains(Input.mousePosition))
					GlobalInit.Setting.ControlWheelSize++;
				ButtonScaleWheel.TextMsgReplace((GlobalInit.Setting.ControlWheelSize <= 0) ? 
								GlobalInit.Setting.ControlWheelSize.ToString() : "+"+GlobalInit.Setting.ControlWheelSize.ToString());
			}
			this.updateInterface();
		}
	}
	
	/// <summary>
	/// Repeats the sizing in loadInterface but leaves cornerOffset, held and draw untouched.
	/// </summary>
	void updateInterface()
	{
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		float szMul = GlobalInit.Setting.SizeMul;
		// Each term is floored on its own. With szMul 1.5 and 2 steps, 168 + 9*2 = 186. The
		// setting keeps the steps within -6 to 6, so the smallest is 112 - 36 = 76 at szMul 1.
		int size = Mathf.FloorToInt(112 * szMul) + Mathf.FloorToInt(6 * szMul) * GlobalInit.Setting.ControlButtonSize;
		
		// A negative half-size origin centres each control on its transform position.
		Rect placement = new Rect(-(size * 0.5f), -(size * 0.5f), size, size);
		Gas.pixelInset = 
		Reverse.pixelInset = 
		Brake.pixelInset = placement;
		
		// At szMul 1 with a step of 2, this is 240 + 6*2 = 252.
		Wheel.size = Mathf.FloorToInt(240 * szMul) + Mathf.FloorToInt(6 * szMul) * GlobalInit.Setting.ControlWheelSize;
		Wheel.placement = new Rect(Wheel.cornerOffset.x, screenSize.y - Wheel.size - Wheel.cornerOffset.y, Wheel.size, Wheel.size);
		// Flips y back to screen space. With screen height 600, size 240 and corner offset 25,
		// placement is (25, 335) and the centre is (145, 145).
		Wheel.texCenter = new Vector2(Wheel.placement.x + Wheel.placement.width * 0.5f, screenSize.y - Wheel.placement.y - Wheel.placement.height * 0.5f);
	}
	
	void OnGUI()
	{
		if(Wheel.draw)
		{
			// Saves the matrix so the rotation affects only the wheel and is undone afterwards.
			Matrix4x4 m = GUI.matrix;
			GUIUtility.RotateAroundPivot(-Wheel.angle, Wheel.placement.center + Wheel.deltaPivot);
	       		GUI.DrawTexture(Wheel.placement, Wheel.texture);
			GUI.matrix = m;
		}
	}
	
	void loadInterface()
	{
		ButtonScaleButtons.TextMsgReplace((GlobalInit.Setting.ControlButtonSize <= 0) ? 
							GlobalInit.Setting.ControlButtonSize.ToString() : "+"+GlobalInit.Setting.ControlButtonSize.ToString());
		ButtonScaleWheel.TextMsgReplace((GlobalInit.Setting.ControlWheelSize <= 0) ? 
						GlobalInit.Setting.ControlWheelSize.ToString() : "+"+GlobalInit.Setting.ControlWheelSize.ToString());
		
		float szMul = GlobalInit.Setting.SizeMul;
		int size = Mathf.FloorToInt(112 * szMul) + Mathf.FloorToInt(6 * szMul) * GlobalInit.Setting.ControlButtonSize;
		
		Rect placement = new Rect(-(size * 0.5f), -(size * 0.5f), size, size);
		Gas.pixelInset = 
		Reverse.pixelInset = 
		Brake.pixelInset = placement;
		
		Wheel.size = Mathf.FloorToInt(240 * szMul) + Mathf.FloorToInt(6 * szMul) * GlobalInit.Setting.ControlWheelSize;
		// Floored so that the wheel's corner sits on whole pixels.
		Wheel.cornerOffset = new Vector2(Mathf.FloorToInt(25 * szMul), Mathf.FloorToInt(25 * szMul));
		Wheel.held = false;
		Wheel.placement = new Rect(Wheel.cornerOffset.x, Screen.height - Wheel.size - Wheel.cornerOffset.y, Wheel.size, Wheel.size);
		Wheel.texCenter = new Vector2(Wheel.placement.x + Wheel.placement.width * 0.5f, Screen.height - Wheel.placement.y - Wheel.placement.height * 0.5f);
		Wheel.draw = true;
	}
	
	/// <summary>
	/// Converts a viewport fraction to pixels, minus half the texture extent, giving the
	/// rectangle's near edge.
	/// </summary>
	private float axisToPixel(float relativePlacement, float screenAxisSize, float halfTexSize)
	{ return ((screenAxisSize * relativePlacement) - halfTexSize); }
}
