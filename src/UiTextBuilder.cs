/*
 * Chooses a font for the attached GUIText in Awake by the settings' size mode, loading it from
 * Resources, and then may remove itself. Bitmap fonts are loaded with a size suffix and keep
 * fontSize 0. Dynamic fonts load one asset and get SmallestSize scaled by the factor for the mode.
 * AdoptToSize limits which sizes exist: Ld maps every mode to LD, and LdHd maps md to LD.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class UiTextBuilder : MonoBehaviour
{
	public bool RemoveComponent = true;
	public bool IsDynamicFont;
	public float SmallestSize = 10;
	public enum AdoptSizeMode {Ld, LdHd, LdMdHd};
	public AdoptSizeMode AdoptToSize;
	public enum AdaptTypes {AutomaticFromLow, UseManualSizes};
	public AdaptTypes AdoptTyp;
	[System.Serializable]
	public class LMHValues
	{
		public float LD;
		public float MD;
		public float HD;
	}
	public LMHValues SizeConversionFactor = new LMHValues{LD = 1, MD = 1.6f, HD = 2.15f};
	public LMHValues ManualSizes;
	public string SubPath;
	public string FontName;
	[HideInInspector]
	public GUIText element;

	private void Awake ()
	{
		element = GetComponent<GUIText>();
		string modeext;
		if(!IsDynamicFont)
		{
			switch (GlobalInit.Setting.SizeMode())
			{
			case "ld" :
				modeext = "_LD";
				break;
			case "md" : 
				modeext = AdoptToSize == AdoptSizeMode.LdMdHd ? "_MD" : "_LD";
				break;
			case "hd" : 
				modeext = AdoptToSize == AdoptSizeMode.Ld ? "_LD" : "_HD";
				break;
			default :
				modeext = "_LD";
				break;
			}
		}
		else
			modeext = string.Empty;
		// With SubPath "Menu", FontName "Title", hd mode and LdHd, this gives "UI/Menu/Title_HD";
		// an empty SubPath drops the folder.
		string path = "UI/"+(SubPath.Length > 0 ? SubPath+"/" : string.Empty)+FontName+modeext;
		Font fLoad = Resources.Load<Font>(path);
		float sizeToApply = 0;
		if(IsDynamicFont)
		{
			switch (GlobalInit.Setting.SizeMode())
			{
			case "ld" :
				sizeToApply = SmallestSize*SizeConversionFactor.LD;
				break;
			case "md" : 
				// With SmallestSize 10 in md mode, LdMdHd gives 10 × 1.6 = 16, and the other
				// settings give 10.
				sizeToApply = AdoptToSize == AdoptSizeMode.LdMdHd ? SmallestSize*SizeConversionFactor.MD : SmallestSize*SizeConversionFactor.LD;
				break;
			case "hd" : 
				sizeToApply = AdoptToSize == AdoptSizeMode.Ld ? SmallestSize*SizeConversionFactor.LD : SmallestSize*SizeConversionFactor.HD;	
				break;
			default :
				sizeToApply = SmallestSize*SizeConversionFactor.LD;
				break;
			}
		}
		// Without a font asset at the path the element keeps its own font.
		if(fLoad != null)
		{
			element.font = fLoad;
			element.material = fLoad.material;
		}
		// A bitmap font gets fontSize 0, so the GUIText uses the font's own size; a dynamic size
		// such as 21.5 rounds to 22.
		element.fontSize = !IsDynamicFont ? 0 : Mathf.RoundToInt(sizeToApply);
		if(RemoveComponent)
			Destroy(this);
	}
}
