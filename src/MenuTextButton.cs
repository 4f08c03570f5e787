/*
 * Shows a GUIText caption set up from inspector groups. Start picks a language, either the forced
 * one or the global system language, and sets the text from the first alts entry, falling back to
 * English when a translation is empty. It then chooses a font and material from the size mode or
 * the HD flag, applies the colour, places the transform and hides the text unless ShowForPlacing
 * is set. SwitchAltCaption swaps to another alts entry using the language resolved in Start, so it
 * relies on Start having run first.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class MenuTextButton : MonoBehaviour
{
    [HideInInspector]
    public bool clickable = true;
    public bool ShowForPlacing;
    public CaptionProps caption;
    public PositionProp Position;
    public FontProps fonts;
    public ShwubbleProps shwubbleParameter;
    private GUIText button;
    private bool isHD;
    /// <summary>
    /// Holds either an enum name or the global system language string; it is matched against the
    /// case labels in Start and SwitchAltCaption, and any other value shows the English text.
    /// </summary>
    private string language;

    [System.Serializable]
    public class CaptionProps
    {
        public enum UseLanguage
        {
            Auto,
            English,
            German,
            French,
            Russian
        };
        [System.Serializable]
        public class Alts
        {
            public string English;
            public string German;
            public string French;
            public string Russian;
        }

        public UseLanguage Language;
        /// <summary>
        /// Each entry is one caption variant in four languages; entry 0 is what Start shows.
        /// </summary>
        public Alts[] alts;
    }
    [System.Serializable]
    public class PositionProp
    {
        public float x;
        public float y;
        public int zOrder = 1;
    }
    [System.Serializable]
    public class FontProps
    {
        public enum ForceFont
        {
            No,
            LD,
            HD
        }
        public ForceFont forceFont;
        public Font FontLD;
        public Font FontMD;
        public Font FontHD;
        public Color CustomColor = Color.white;
    }
    [System.Serializable]
    public class ShwubbleProps
    {
        public enum Side
        {
            Left,
            Right,
            Top,
            Bottom
        }

        public Side fromToSide;
        public float DriveSpeed;
        public float DistanceInPercent;
        public float CallOffset;
    }

    void Start()
    {
        isHD = GlobalInit.Setting.IsHD;

        button = GetComponent<GUIText>();

        button.transform.localScale = new Vector3(0, 0, 1);

        // A forced choice uses the enum's name, for example "German", so it lines up with the
        // string cases below.
        if (caption.Language != CaptionProps.UseLanguage.Auto)
            language = caption.Language.ToString();
        else
            language = GlobalInit.Setting.SysLang;


        // A zero-length alts array leaves a red ">>!<<" placeholder and logs a warning naming the
        // object.
        if (caption.alts.Length > 0)
        {
            switch (language)
            {
                case "English":
                    button.text = caption.alts[0].English;
                    break;
                case "German":
                    button.text = (caption.alts[0].German.Length > 0) ? caption.alts[0].German : caption.alts[0].English;
                    break;
                case "French":
                    button.text = (caption.alts[0].French.Length > 0) ? caption.alts[0].French : caption.alts[0].English;
                    break;
                case "Russian":
                    button.text = (caption.alts[0].Russian.Length > 0) ? caption.alts[0].Russian : caption.alts[0].English;
                    break;
                default:
                    button.text = caption.alts[0].English;
                    break;
            }
        }
        else
        {
            button.text = ">>!<<";
            button.material.color = Color.red;
            Debug.LogWarning("Empty TextField detected: '" + button.name + "'");
        }

        // With a mid-size font assigned, the three-way size mode picks the font and material, and
        // any unrecognised mode uses the LD font; otherwise only the HD flag chooses between LD
        // and HD.
        if (fonts.FontMD != null)
        {
            switch (GlobalInit.Setting.SizeMode())
            {
                case "ld":
                    button.font = fonts.FontLD;
                    button.material = fonts.FontLD.material;
                    break;
                case "md":
                    button.font = fonts.FontMD;
                    button.material = fonts.FontMD.material;
                    break;
                case "hd":
                    button.font = fonts.FontHD;
                    button.material = fonts.FontHD.material;
                    break;
                default:
                    button.font = fonts.FontLD;
                    button.material = fonts.FontLD.material;
                    break;
            }            
        }
        else
        {
            button.font = (isHD == false) ? fonts.FontLD : fonts.FontHD;
            button.material = (isHD == false) ? fonts.FontLD.material : fonts.FontHD.material;       
        }
        

        // The colour is set after the material swap above, so it is not lost on the replaced
        // material; a caption with no alts keeps its red placeholder colour.
        button.material.color = caption.alts.Length > 0 ? fonts.CustomColor : Color.red;

        button.pixelOffset = Vector2.zero;

        // Position.x and Position.y go into localPosition, and zOrder goes into z, which orders
        // GUI elements that overlap.
        button.transform.localPosition = new Vector3(Position.x, Position.y, Position.zOrder);

        // The text stays disabled unless ShowForPlacing is set.
        button.enabled = ShowForPlacing;
    }

    public void SwitchAltCaption(int index)
    {
        // The index is clamped to the alts range, so with 3 alts a request for 5 shows entry 2 and
        // a request for -1 shows entry 0.
        index = Mathf.Clamp(index, 0, caption.alts.Length - 1);

        switch (language)
        {
            case "English":              
                button.text = caption.alts[index].English;                
                break;
            case "German":
                button.text = (caption.alts[index].German.Length > 0) ? caption.alts[index].German : caption.alts[index].English;
                break;
            case "French":
                button.text = (caption.alts[index].French.Length > 0) ? caption.alts[index].French : caption.alts[index].English;
                break;
            case "Russian":
                button.text = (caption.alts[index].Russian.Length > 0) ? caption.alts[index].Russian : caption.alts[index].English;
                break;
            default:
                button.text = caption.alts[index].English;
                break;
        }
    }
}
