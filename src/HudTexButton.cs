/*
 * Places a GUITexture button from inspector settings when it starts, choosing the LD or HD texture
 * from the global HD flag. Its pixel size comes either from the texture or from the LD, MD or HD
 * custom sizes picked by the global size mode. It can mirror its horizontal position when the
 * global mirror setting is on. All work happens in Start.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class HudTexButton : MonoBehaviour 
{
	[System.Serializable]
	public class TextureProp
	{
		public enum Modes { Auto, UseCustomSizes }
		public Modes mode; 
		public Texture2D LD, HD;
		public Vector2 CustomLdSizeInPx, CustomMdSizeInPx, CustomHdSizeInPx;
	}
	[System.Serializable]
	public class PositionProp
	{
		public float x, y;
		public int zOrder = 1;
	}

    public TextureProp texture;
	public PositionProp position;
	public PositionProp mirrorPos;
	public bool MirrorAblility;
	public bool MirrorExtra;

	bool isHD;
	GUITexture myTex;
	Rect rect = new Rect(0,0,0,0);
	float customWidth, customHeight;

	void Start() 
	{
		isHD = GlobalInit.Setting.IsHD;
		myTex = GetComponent<GUITexture>();
		
		if(texture.LD != null && texture.HD != null)
		{
			myTex.texture = !isHD ? texture.LD : texture.HD;
			
			if(texture.mode == TextureProp.Modes.UseCustomSizes)
			{
                // Unknown size modes fall back to the LD sizes.
                string sizeMode = GlobalInit.Setting.SizeMode();

                switch (sizeMode)
                {
                    case "ld":
                        customWidth = texture.CustomLdSizeInPx.x;
                        customHeight = texture.CustomLdSizeInPx.y;
                        break;
                    case "md":
                        customWidth = texture.CustomMdSizeInPx.x;
                        customHeight = texture.CustomMdSizeInPx.y;
                        break;
                    case "hd":
                        customWidth = texture.CustomHdSizeInPx.x;
                        customHeight = texture.CustomHdSizeInPx.y;
                        break;
                    default:
                        customWidth = texture.CustomLdSizeInPx.x;
                        customHeight = texture.CustomLdSizeInPx.y;
                        break;
                }
                
				rect = new Rect(-customWidth/2, -customHeight/2, customWidth, customHeight);
			}
			else
			{
				rect = new Rect(-myTex.texture.width/2f, -myTex.texture.height/2f, myTex.texture.width, myTex.texture.height);
			}

            if (MirrorAblility && GlobalInit.Setting.MirrorHud > 0)
            {
                // Mirroring flips x across the screen, so 0.1 becomes 0.9; it writes into position
                // itself, and MirrorExtra takes the x from mirrorPos instead.
                if (!MirrorExtra)
                    position.x = 1 - position.x;
                else
                    position.x = 1 - mirrorPos.x;
            }

			myTex.pixelInset = rect;
			// With the x and y scale at 0 the texture is drawn at exactly the pixelInset size.
			myTex.gameObject.transform.localScale = new Vector3(0,0,1);
			myTex.transform.position = new Vector3(position.x, position.y, position.zOrder);
		}
		else
		{
			Debug.LogError("Missing texture on: "+myTex.name);
		}
	}
}
