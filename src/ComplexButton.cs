using UnityEngine;
using System.Collections;

/// <summary>
/// Complex button.
/// </summary>
public class ComplexButton : MonoBehaviour {

	#region Unity Interface
#pragma warning disable 169

	/// <summary>
	/// The count, inc. with lock.
	/// </summary>
	public Count count;

	/// <summary>
	/// The rank.
	/// </summary>
	public Ranking rank;

	/// <summary>
	/// The call rank.
	/// </summary>
	public int callRank;

	/// <summary>
	/// The select state, in pressed reference mode.
	/// </summary>
	[HideInInspector]
	public bool selectState;
	
	#endregion
	
#pragma warning restore 169	

	#region Output for Custom Structs
	/// <summary>
	/// The glow/locked, rank elements.
	/// </summary>
	UnityEngine.GUITexture glow, rGold, rSilver, rBronze, rPerfect;

	/// <summary>
	/// The numbers.
	/// </summary>
	UnityEngine.GUIText num;
	#endregion

	/// <summary>
	/// To high defition mode.
	/// </summary>
	bool hd;
	
	#region Custom Structs
	/// <summary>
	/// Count.
	/// </summary>
	[System.Serializable]
	public class Count {
		/// <summary>
		/// The element.
		/// </summary>
		public GUIText element;

		/// <summary>
		/// The caption.
		/// </summary>
		public string caption;

		/// <summary>
		/// The font for ld.
		/// </summary>
		public Font fontLD;

		/// <summary>
		/// The font for hd.
		/// </summary>
		public Font fontHD;

		/// <summary>
		/// The color.
		/// </summary>
		public Color colorEnabled, colorDisabled;

		/// <summary>
		/// The glow.
		/// </summary>
		public GUITexture glow;

		/// <summary>
		/// The size of glow in px.
		/// </summary>
		public Vector2 glowSizeInPx;

		/// <summary>
		/// The color recolor.
		/// </summary>
		public Color glowRecolor;

		/// <summary>
		/// The locked.
		/// </summary>
		public GUITexture Locked;

		/// <summary>
		/// The size of lock in px.
		/// </summary>
		public Vector2 lockSizeInPx;
		
	} 

	/// <summary>
	/// Ranking.
	/// </summary>
	[System.Serializable]
	public class Ranking {
		/// <summary>
		/// The elements.
		/// </summary>
		public GUITexture[] elements;

		/// <summary>
		///  The base graphics.
		/// </summary>
		public BaseGraphic baseGraphics;

		/// <summary>
		/// The gold graphics.
		/// </summary>
		public GoldGraphic goldGraphics;

		/// <summary>
		/// The super graphic.
		/// </summary>
		public SuperGraphic superGraphics;

		/// <summary>
		/// Base graphic.
		/// </summary>
		[System.Serializable]
		public class BaseGraphic {

			/// <summary>
			/// The graphic for HD, 2-x bronze and 2-x silver.
			/// </summary>
			public Texture2D graphicHD;
			
			/// <summary>
			/// The disabled graphic for HD.
			/// </summary>
			public Texture2D disabledHD;
			
			/// <summary>
			/// The graphic for LD.
			/// </summary>
			public Texture2D graphicLD;
			
			/// <summary>
			/// The disabled graphic for LD.
			/// </summary>
			public Texture2D disabledLD;
			
		}

		/// <summary>
		/// Gold graphic.
		/// </summary>
		[System.Serializable]
		public class GoldGraphic {

			/// <summary>
			/// The graphic HD.
			/// </summary>
			public Texture2D graphicHD;
			
			/// <summary>
			/// The disabled HD.
			/// </summary>
			public Texture2D disabledHD;

			/// <summary>
			/// The graphic LD.
			/// </summary>
			public Texture2D graphicLD;
			
			/// <summary>
			/// The disabled LD.
			/// </summary>
			public Texture2D disabledLD;
			
		}
		
		/// <summary>
		/// Super graphic.
		/// </summary>
		[System.Serializable]
		public class SuperGraphic {

			/// <summary>
			/// The graphic HD.
			/// </summary>
			public Texture2D graphicHD;

			/// <summary>
			/// The graphic LD.
			/// </summary>
			public Texture2D graphicLD;
			
		}

	} 
	
	#endregion
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// hd picks HD or LD fonts, textures and animation clips throughout.
		hd = GlobalInit.Setting.IsHD;
		
		glow = count.glow;
		num = count.element;
		
		// Order must be bronze, silver, gold, perfect. With any other count these fields stay
		// null, and call and fadeOut then fail.
		if(rank.elements.Length == 4){
			rBronze = rank.elements[0];
			rSilver = rank.elements[1];
			rGold = rank.elements[2];
			rPerfect = rank.elements[3];
			// Each Animation needs states named ld_rank_* and hd_rank_*.
			rBronze.GetComponent<Animation>().clip = (!hd) ? rBronze.GetComponent<Animation>()["ld_rank_bronze"].clip : rBronze.GetComponent<Animation>()["hd_rank_bronze"].clip;
			rSilver.GetComponent<Animation>().clip = (!hd) ? rSilver.GetComponent<Animation>()["ld_rank_silver"].clip : rSilver.GetComponent<Animation>()["hd_rank_silver"].clip;
			rGold.GetComponent<Animation>().clip = (!hd) ? rGold.GetComponent<Animation>()["ld_rank_gold"].clip : rGold.GetComponent<Animation>()["hd_rank_gold"].clip;
			rPerfect.texture = (!hd) ? rank.superGraphics.graphicLD : rank.superGraphics.graphicHD;
			// Centres the texture on its position, e.g. width 64 gives x = -32.
			rPerfect.pixelInset = (!hd) ? 
				new Rect(-(rank.superGraphics.graphicLD.width/2f), -(rank.superGraphics.graphicLD.height/2f), rank.superGraphics.graphicLD.width, rank.superGraphics.graphicLD.height) :
				new Rect(-(rank.superGraphics.graphicHD.width/2f), -(rank.superGraphics.graphicHD.height/2f), rank.superGraphics.graphicHD.width, rank.superGraphics.graphicHD.height);
			// Moving it 5 along z changes its GUI draw order against the other medals.
			rPerfect.transform.position += Vector3.forward * 5;
			rBronze.enabled = rSilver.enabled = rGold.enabled = rPerfect.enabled = false;
			
			num.font = (!hd) ? count.fontLD : count.fontHD;
			num.text = count.caption;
			num.material.color = count.colorEnabled;
			num.alignment = TextAlignment.Center;
			num.anchor = TextAnchor.MiddleCenter;
			num.transform.localPosition = new Vector3(0,0,2);
			num.enabled = false;
			
			// LD sizes are scaled down, e.g. 215 px becomes 100 px.
			float msx = (!hd) ? count.glowSizeInPx.x / 2.15f : count.glowSizeInPx.x, msy = (!hd) ? count.glowSizeInPx.y / 2.15f : count.glowSizeInPx.y;
			// A 100x100 glow gives (-50, -37, 100, 100). It is centred horizontally and reaches 63
			// px above the anchor and 37 below.
			glow.pixelInset = new Rect(-(msx*.50f), -(msy*.37f), msx, msy); //resize focus element
			glow.color = count.glowRecolor;
			glow.transform.localPosition = Vector3.zero;
			glow.enabled = false;
		} else {
			Debug.LogError(this.name + ": Invalid elements (" + rank.elements.Length + "/4)");
		}
	}
	
	/// <summary>
	/// Call the specified rankState, and numCaption.
	/// </summary>
	/// <param name="rankState">Rank state.</param>
	/// <param name="numCaption">Count number.</param>
	public void call(int rankState, int numCaption, bool visible){
		// visible false fades everything out instead of hiding it at once.
		if(visible){
			//initialize options
			num.text = numCaption.ToString();
			// Enabled up front; case 0 turns them off again.
			rGold.enabled = rSilver.enabled = rBronze.enabled = num.enabled = true;
			glow.enabled = (rankState >= 0);
			
			//set maximum rank state
			switch(rankState + 1){ 
			case 0: 
				num.material.color = count.colorDisabled;
				rPerfect.enabled = rGold.enabled = rSilver.enabled = rBronze.enabled = glow.enabled = false;
				break;
			case 1:
				// Each case resets the number colour, which restores any alpha lost in fadeOut.
				num.material.color = count.colorEnabled;
				rBronze.texture = (!hd) ? rank.baseGraphics.disabledLD : rank.baseGraphics.disabledHD;
				rSilver.texture = (!hd) ? rank.baseGraphics.disabledLD : rank.baseGraphics.disabledHD;
				rGold.texture = (!hd) ? rank.goldGraphics.disabledLD : rank.goldGraphics.disabledHD;
				rPerfect.enabled = false;
				rBronze.enabled = rGold.enabled = rSilver.enabled = glow.enabled = true;
				rBronze.GetComponent<Animation>().Play();
				rSilver.GetComponent<Animation>().Play();
				rGold.GetComponent<Animation>().Play();
				break;
			case 2:
				num.material.color = count.colorEnabled;
				rBronze.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;
				rSilver.texture = (!hd) ? rank.baseGraphics.disabledLD : rank.baseGraphics.disabledHD;
				rGold.texture = (!hd) ? rank.goldGraphics.disabledLD : rank.goldGraphics.disabledHD;
				rPerfect.enabled = false;
				rBronze.enabled = rGold.enabled = rSilver.enabled = glow.enabled = true;
				rBronze.GetComponent<Animation>().Play();
				rSilver.GetComponent<Animation>().Play();
				rGold.GetComponent<Animation>().Play();
				break;
			case 3:
				num.material.color = count.colorEnabled;
				rBronze.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;
				rSilver.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;
				rGold.texture = (!hd) ? rank.goldGraphics.disabledLD : rank.goldGraphics.disabledHD;
				rPerfect.enabled = false;
				rBronze.enabled = rGold.enabled = rSilver.enabled = glow.enabled = true;
				rBronze.GetComponent<Animation>().Play();
				rSilver.GetComponent<Animation>().Play();
				rGold.GetComponent<Animation>().Play();
				break;
			case 4:
				num.material.color = count.colorEnabled;
				rBronze.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;
				rSilver.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;				
				rGold.texture = (!hd) ? rank.goldGraphics.graphicLD : rank.goldGraphics.graphicHD;
				rPerfect.enabled = false;
				rBronze.enabled = rGold.enabled = rSilver.enabled = glow.enabled = true;
				rBronze.GetComponent<Animation>().Play();
				rSilver.GetComponent<Animation>().Play();
				rGold.GetComponent<Animation>().Play();
				break;
			case 5:
				num.material.color = count.colorEnabled;
				rBronze.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;
				rSilver.texture = (!hd) ? rank.baseGraphics.graphicLD : rank.baseGraphics.graphicHD;
				rGold.texture = (!hd) ? rank.goldGraphics.graphicLD : rank.goldGraphics.graphicHD;
				rPerfect.enabled = rBronze.enabled = rGold.enabled = rSilver.enabled = glow.enabled = true;
				rBronze.GetComponent<Animation>().Play();
				rSilver.GetComponent<Animation>().Play();
				rGold.GetComponent<Animation>().Play();
				break;
			}
		} else {
			StartCoroutine(fadeOut());
		}
	}
	
	/// <summary>
	/// Fades the out.
	/// </summary>
	/// <returns>The out.</returns>
	private IEnumerator fadeOut(){
		// The text fades from its current alpha at 2 per second. The medals start at 0.5 alpha, so
		// they clear in 0.25 s and the text in 0.5 s. If the text alpha is already 0, everything
		// hides at once.
		for(float _val  = num.material.color.a, _valHalf = 0.5f; _val > 0; ){
			_val -= Time.deltaTime * 2.0f;
			_valHalf -= Time.deltaTime * 2.0f;
			// 0.5 grey leaves the GUITexture untinted; only alpha changes.
			rPerfect.color = rGold.color = rSilver.color = rBronze.color = new Color(0.5f, 0.5f, 0.5f, _valHalf);
			num.material.color = new Color(num.material.color.r, num.material.color.g, num.material.color.b, _val);
			yield return new WaitForEndOfFrame();
		}
		glow.enabled = rPerfect.enabled = rGold.enabled = rSilver.enabled = rBronze.enabled = num.enabled = false;
		// Restores the medals' full colour so the next call shows them unfaded.
		rPerfect.color = rGold.color = rSilver.color = rBronze.color = Color.gray;
	}
	
}
