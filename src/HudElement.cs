/*
 * Places a GUITexture HUD element in screen space from inspector settings, picking the LD or HD
 * texture and sizes from the global HD setting, and can build a child GUIText as a label. Start
 * must run first: it computes the pixel inset, the resting ('inside') and shifted ('outside')
 * positions, and the text offset that setText, blend and doRumble rely on. blend slides the
 * element between the two positions with the fly coroutine, guarded by isBlending. doRumble shakes
 * the element and flashes the label red through the Rumble coroutine, guarded by rumble.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class HudElement : MonoBehaviour 
{
	[System.Serializable]
	public class TextureProp
	{
		public enum Modes { Auto, UseCustomSizes, RecalculateFormHD }
		public Modes mode; 
		public Texture2D LD, HD;
		public Vector2 CustomLdSizeInPx, CustomHdSizeInPx;
	}
	[System.Serializable]
	public class PositionProp
	{
		public enum Anchor { Center, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
		/// <summary>
		/// None and DefaultInside both start at the inside position; only DefaultOutside starts
		/// shifted.
		/// </summary>
		public enum BlendMode { None, DefaultOutside, DefaultInside }
		public Anchor anchor;
		public float x, y;
        public BlendMode blendMode;
        /// <summary>
        /// Added to or subtracted from x (y for the top and bottom centre anchors) to get the
        /// outside position.
        /// </summary>
        public float outsideFactor;
		public int zOrder = 1;
		/// <summary>
		/// When set, a slide out waits one second before moving.
		/// </summary>
		public bool WaitThruBlending = true;
	}
	[System.Serializable]
	public class AttachedProp
	{
		public TextAnchor anchor;
		public float xPixelOffset;
		public float yPixelOffset;
		public Font FontLD;
		public Font FontHD;
		public Color CustomColor = Color.white;
	}

    public HudElement.TextureProp texture;
	public HudElement.PositionProp position;
	public bool enableAttachedText;
	public HudElement.AttachedProp attachedText;
	public AudioSource attachedSound;

	bool isHD;
	GUITexture myTex;
	Rect rect = new Rect(0,0,0,0);
	float customWidth, customHeight;

	GUIText textNode;
	Vector2 textOffset;

	private Vector3 inside;
	private Vector3 outside;
	/// <summary>
	/// Progress of the running slide from 0 to 1, reset after each slide so the next one starts
	/// from its From point.
	/// </summary>
	private float lerp = 0.0f;

	/// <summary>
	/// Set by blend before the slide runs; doRumble only shakes while it is true.
	/// </summary>
	[HideInInspector] public bool visible;

	bool isBlending;
	bool rumble;

	void Start() 
	{
		isHD = GlobalInit.Setting.IsHD;
		myTex = GetComponent<GUITexture>();
		
		// HD pixel offsets are the LD values scaled by 2.15, so 10 becomes 21.5.
		attachedText.xPixelOffset =  !isHD ? attachedText.xPixelOffset : attachedText.xPixelOffset*2.15f;
		attachedText.yPixelOffset =  !isHD ? attachedText.yPixelOffset : attachedText.yPixelOffset*2.15f;

		if(texture.LD != null && texture.HD != null)
		{
			myTex.texture = !isHD ? texture.LD : texture.HD;
		
			switch(texture.mode)
			{
				case TextureProp.Modes.Auto:
					// Auto centres the inset on the position: a 64x32 texture gives
					// (-32,-16,64,32).
					rect = new Rect(-myTex.texture.width/2f, -myTex.texture.height/2f, myTex.texture.width, myTex.texture.height);
				break;
				case TextureProp.Modes.UseCustomSizes:
					customWidth = !isHD ? texture.CustomLdSizeInPx.x : texture.CustomHdSizeInPx.x;
					customHeight = !isHD ? texture.CustomLdSizeInPx.y : texture.CustomHdSizeInPx.y;
					rect = new Rect(-customWidth/2, -customHeight/2, customWidth, customHeight);
				break;
				case TextureProp.Modes.RecalculateFormHD:
					// In LD the current texture's size is divided by 2.15 and rounded, so a
					// 430-pixel-wide texture gives 200.
					customWidth = !isHD ? Mathf.Round(myTex.texture.width/2.15f) : myTex.texture.width;
					customHeight = !isHD ? Mathf.Round(myTex.texture.height/2.15f) : myTex.texture.height;
					rect = new Rect(-customWidth/2, -customHeight/2, customWidth, customHeight);
				break;
			}
	
			switch(position.anchor)
			{
				case PositionProp.Anchor.Center:
					textOffset = new Vector2(attachedText.xPixelOffset, attachedText.yPixelOffset);
                    outside = new Vector3(position.x + position.outsideFactor, position.y, position.zOrder);
				break;
				case PositionProp.Anchor.TopLeft:
					// From the centred inset, x becomes 0 and y doubles to minus the full height,
					// so the 64x32 example becomes (0,-32,64,32) with the texture's top-left
					// corner at the position; the text offset moves back to the texture's centre.
					rect.x = rect.x - rect.x;
					rect.y = rect.y + rect.y;
					textOffset = new Vector2( rect.width*0.5f + attachedText.xPixelOffset, -(rect.height*0.5f) + attachedText.yPixelOffset);
					outside = new Vector3(position.x - position.outsideFactor, position.y, position.zOrder);
				break;
				case PositionProp.Anchor.TopCenter:
					rect.y = rect.y + rect.y;
					textOffset = new Vector2( attachedText.xPixelOffset, -(rect.height*0.5f) + attachedText.yPixelOffset);
					outside = new Vector3(position.x, position.y + position.outsideFactor, position.zOrder);
				break;
				case PositionProp.Anchor.TopRight:
					// Doubling x puts the inset fully left of the position, so the top-right
					// corner sits on it.
					rect.x = rect.x + rect.x;
					rect.y = rect.y + rect.y;
					textOffset = new Vector2( -(rect.width*0.5f) + attachedText.xPixelOffset, -(rect.height*0.5f) + attachedText.yPixelOffset);
					outside = new Vector3(position.x + position.outsideFactor, position.y, position.zOrder);
				break;
				case PositionProp.Anchor.BottomLeft:
					rect.x = rect.x - rect.x;
					rect.y = rect.y - rect.y;
					textOffset = new Vector2( rect.width*0.5f + attachedText.xPixelOffset, rect.height*0.5f + attachedText.yPixelOffset);
					outside = new Vector3(position.x - position.outsideFactor, position.y, position.zOrder);
				break;
				case PositionProp.Anchor.BottomCenter:
					rect.y = rect.y - rect.y;
					textOffset = new Vector2( attachedText.xPixelOffset, rect.height*0.5f + attachedText.yPixelOffset);
					outside = new Vector3(position.x, position.y - position.outsideFactor, position.zOrder);
				break;
				case PositionProp.Anchor.BottomRight:
					rect.x = rect.x + rect.x;
					rect.y = rect.y - rect.y;
					textOffset = new Vector2( -(rect.width*0.5f) + attachedText.xPixelOffset, rect.height*0.5f + attachedText.yPixelOffset);
					outside = new Vector3(position.x + position.outsideFactor, position.y, position.zOrder);
				break;
			}
	
			myTex.pixelInset = rect;
			// The resting position is kept as inside; z carries zOrder.
			myTex.transform.position = inside = new Vector3(position.x, position.y, position.zOrder);

            if (position.blendMode == PositionProp.BlendMode.DefaultOutside)
                myTex.transform.position = outside;

			if(enableAttachedText && attachedText.FontHD != null && attachedText.FontLD != null)
			{
				GameObject node = new GameObject(this.name + "_attachedText");
				node.transform.parent = this.transform;
				node.transform.localPosition = new Vector3(0,0,(position.zOrder+1));
				node.AddComponent<GUIText>();
	
				textNode = node.GetComponent<GUIText>();
				textNode.anchor = attachedText.anchor;
				textNode.alignment = TextAlignment.Center;
				textNode.pixelOffset = textOffset;
				textNode.font = !isHD ? attachedText.FontLD : attachedText.FontHD;
				textNode.material = !isHD ? attachedText.FontLD.material : attachedText.FontHD.material; 
				textNode.material.color = attachedText.CustomColor;
				// Placeholder until the first setText call.
				textNode.text = "empty";
			}
			else
			{
				Debug.LogWarning("'"+this.name+"' is missing a font.");
			}
		}
		else
		{
			Debug.LogError("Missing texture on: "+myTex.name);
		}
	}

	/// <summary>
	/// Shows outValue followed by additional, leaving out the number when it is -1; it needs the
	/// text node built in Start. With enrage, values under 5, -1 included, pulse the alpha between
	/// 1 and 0.5 as PingPong cycles; otherwise the plain colour is set again.
	/// </summary>
	public void setText(int outValue, string additional, bool enrage)
	{
		textNode.text = (outValue != -1 ? outValue.ToString() : string.Empty) + additional;

		if(enrage && outValue < 5)
		{
			float alpha = 1 - Mathf.PingPong(Time.time, 0.5f);
			textNode.font.material.color = new Color(attachedText.CustomColor.r, 
			                                         attachedText.CustomColor.g,
			                                         attachedText.CustomColor.b, alpha);
        } 
        else 
        {
            textNode.font.material.color = attachedText.CustomColor;
        }
    }
	
	public void blend(bool blendIn)
	{
		// Calls made during a running slide are dropped, so visible keeps its earlier value.
		if (!isBlending)
		{
			this.visible = blendIn;
			StartCoroutine( fly(!blendIn ? inside : outside, !blendIn ? outside : inside) );
		}
	}
	
	IEnumerator fly(Vector3 From, Vector3 To) 
	{
		isBlending = true;

		// Only a slide out, with visible already false, waits.
		if(!this.visible && position.WaitThruBlending)
			yield return new WaitForSeconds(1);

		while(lerp < 1)
		{
			// At 4 per second a slide takes about a quarter second, and Vector3.Lerp clamps any
			// overshoot past 1 to To.
			lerp += Time.deltaTime*4;
			myTex.transform.position = Vector3.Lerp(From, To, lerp);
			yield return new WaitForEndOfFrame();
		}

		lerp = 0.0f;
		isBlending = false;
	}
	
	public void doRumble(bool playAudio)
	{
		// Shaking is skipped while hidden or already shaking; the sound plays regardless and needs
		// attachedSound to be set.
		if(!rumble && this.visible)
			StartCoroutine( Rumble(this.transform, 0.334f ) );

		if(playAudio && !attachedSound.isPlaying)
			attachedSound.Play();
	}
	
	IEnumerator Rumble(Transform element, float duration)
	{
		rumble = true;

		Vector3 _origine = element.position;
		// The text colour is saved so it can be restored after the red flash; an element without
		// its text only shakes.
		Color _origColor = textNode != null ? textNode.font.material.color : Color.white;
		
		while(duration > 0)
		{
			duration -= Time.deltaTime;
			// Using deltaTime as the Lerp factor keeps each jolt tiny: at 60 frames per second it
			// moves at most about 0.008 from the origin.
			element.position = Vector3.Lerp(_origine, _origine+Random.insideUnitSphere*0.5f, Time.deltaTime);
			// Fades from a pale red toward white as the remaining duration drops from 0.334 to 0.
			if(textNode != null)
				textNode.font.material.color = Color.Lerp(Color.white, Color.red, duration);
			yield return new WaitForEndOfFrame();
		}
		
		// Returns to the exact start position so repeated rumbles do not drift.
		element.position = _origine;
		if(textNode != null)
			textNode.font.material.color = _origColor;
		rumble = false;
	}
}
