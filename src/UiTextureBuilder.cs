using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class UiTextureBuilder : MonoBehaviour
{
    /// <summary>
    /// Selects both the texture-name suffix and the sizing rule used in Awake: Low, LowHigh and
    /// LowMedHigh add a size suffix, while every other value loads the bare name and picks its own
    /// sizing branch.
    /// </summary>
    public Capabilities Capable = Capabilities.LowHigh;
    public StretchMode Stretch = StretchMode.None;
    public Anchors AnchorAt = Anchors.CenterBottom;
    public Vector2 CustomMdSize;
    public Vector2 CustomHdSize;
    /// <summary>
    /// Pixel size used by CustomFromLd before scaling, and by CustomFixed when the size mode is
    /// "ld" or unrecognised.
    /// </summary>
    public Vector2 CustomPxSize = Vector2.zero;
    public bool LanguageCheck;
    public string SubPath;
    public string TexName;
    /// <summary>
    /// Offsets of the inset's lower-left corner from the object's position, set from AnchorAt once
    /// the final width and height are known.
    /// </summary>
    private float pivotX;
    private float pivotY;
    [HideInInspector]
    public float width;
    [HideInInspector]
    public float height;
    [HideInInspector]
    public GUITexture my;

    #region Initialisation

    /// <summary>
    /// Runs once and builds the inset in a fixed order: load the texture, take a base size, scale
    /// it, apply stretching, then compute the anchor offset. The anchor must come last because it
    /// reads the final width and height.
    /// </summary>
    private void Awake()
    {

        my = GetComponent<GUITexture>();
        // Texture Check
        string SizeSwitch;
        // Only the suffixes the chosen capability provides are used; for example LowHigh in "md"
        // mode falls back to "_LD", since it has no medium texture.
        if (Capable == Capabilities.Low || Capable == Capabilities.LowHigh || Capable == Capabilities.LowMedHigh)
        {
            switch (GlobalInit.Setting.SizeMode())
            {
                case "ld":
                    SizeSwitch = "_LD";
                    break;
                case "md":
                    SizeSwitch = Capable == Capabilities.LowMedHigh ? "_MD" : "_LD";
                    break;
                case "hd":
                    // A Low-only texture has no HD variant, so "hd" mode still loads "_LD".
                    SizeSwitch = (Capable == Capabilities.Low ? "_LD" : "_HD");
                    break;
                default:
                    SizeSwitch = "_LD";
                    break;
            }
        }
        else
            SizeSwitch = string.Empty;

        string Lang;
        if (LanguageCheck)
        {
            // Only the exact value "German" selects "_DE"; any other language gets "_EN".
            if (GlobalInit.Setting.SysLang == "German")
                Lang = "_DE";
            else
                Lang = "_EN";

        } else
            Lang = string.Empty;

        // For example SubPath "Menu", TexName "button", LowHigh in "hd" mode and a German system
        // gives "UI/Menu/button_HD_DE"; an empty SubPath leaves out the folder segment.
        var path = "UI/" + (SubPath.Length > 0 ? SubPath + "/" : string.Empty) + TexName + SizeSwitch + Lang;
		my.texture = Resources.Load<Texture2D>(path);
        // A missing resource is replaced with the shared fallback texture, so the size steps below
        // still have a texture to measure.
        if (my.texture == null)
        {
            Debug.LogError("[UiTextureBuilder]: <" + name + "> Could not find the texture at '" + path + "'. Leave 'SubPath' blank if the texture is located at 'Resources/UI/'. Do not enter any slashes in the <TexName> field. ");
            Debug.LogWarning(name + ": Using FALLBACK texture!");
            my.texture = Resources.Load<Texture2D>("UI/Global/fallback");
        }
        // END of texture check


        // Dimension Check
        
        if (Capable == Capabilities.CustomFromLd || Capable == Capabilities.CustomFixed)
        {
            // CustomFixed takes a separate hand-set size per mode and is not rescaled later.
            if (Capable == Capabilities.CustomFixed)
            {
                switch (GlobalInit.Setting.SizeMode())
                {
                    case "ld":
                        width = CustomPxSize.x;
                        height = CustomPxSize.y;
                        break;
                    case "md":
                        width = CustomMdSize.x;
                        height = CustomMdSize.y;
                        break;
                    case "hd":
                        width = CustomHdSize.x;
                        height = CustomHdSize.y;
                        break;
                    default:
                        width = CustomPxSize.x;
                        height = CustomPxSize.y;
                        break;
                }

            } else
            {
                width = CustomPxSize.x;
                height = CustomPxSize.y;
            }

        }
        else
        {
            // All other capabilities take the loaded texture's own pixel size, which is the
            // fallback's size if loading failed.
            width = my.texture.width;
            height = my.texture.height;
        }

        // Calculate pixel size
        if (Capable == Capabilities.RecalculateFromHd)
        {
            // Shrinks an HD-sized texture for lower modes: 430 px becomes 200 in "ld" and 268.75
            // in "md". These results are not rounded.
            switch (GlobalInit.Setting.SizeMode())
            {
                case "ld":
                    width = width / 2.15f;
                    height = height / 2.15f;
                    break;
                case "md":
                    width = width / 1.6f;
                    height = height / 1.6f;
                    break;
                default:
                    break;
            }
        }

        if (Capable == Capabilities.RecalculateFromLd || Capable == Capabilities.CustomFromLd)
        {
            // Enlarges a low-definition size for higher modes: 100 px becomes 160 in "md" and 215
            // in "hd", then is rounded to a whole pixel.
            switch (GlobalInit.Setting.SizeMode())
            {
                case "md":
                    width = width * 1.6f;
                    height = height * 1.6f;
                    break;
                case "hd":
                    width = width * 2.15f;
                    height = height * 2.15f;
                    break;
                default:
                    break;
            }
            width = Mathf.RoundToInt(width);
            height = Mathf.RoundToInt(height);
        }
        


        // Stretching runs after scaling and replaces the scaled dimension with the screen's size.
        switch (Stretch)
        {
            // Stretching
            case StretchMode.FullWidth:
                width = Screen.width;
                break;
            case StretchMode.FullHeight:
                height = Screen.height;
                break;
            case StretchMode.FullScreen:
                width = Screen.width;
                height = Screen.height;
                break;
            default:
                break;
        }

        // Set Position
        switch (AnchorAt)
        {
            // Negative offsets move the rectangle left or down from the object's position. For
            // example, Center with a 200x100 size gives (-100, -50), so the rectangle's middle
            // sits on the position.
            case Anchors.Left:
                pivotX = 0;
                pivotY = -(height * .5f);
                break;
            case Anchors.Right:
                pivotX = -width;
                pivotY = -(height * .5f);
                break;
            case Anchors.Center:
                pivotX = -(width * .5f);
                pivotY = -(height * .5f);
                break;
            case Anchors.CenterTop:
                pivotX = -(width * .5f);
                pivotY = -height;
                break;
            case Anchors.CenterBottom:
                pivotX = -(width * .5f);
                pivotY = 0f;
                break;
            case Anchors.TopLeft:
                pivotX = 0;
                pivotY = -height;
                break;
            case Anchors.TopRight:
                pivotX = -width;
                pivotY = -height;
                break;
            case Anchors.BottomLeft:
                pivotX = 0;
                pivotY = 0;
                break;
            case Anchors.BottomRight:
                pivotX = -width;
                pivotY = 0f;
                break;
            // Any other value is treated the same as CenterBottom.
            default:
                pivotX = -(width * .5f);
                pivotY = 0f;
                break;
        }

        // Set Position
        my.pixelInset = new Rect(pivotX, pivotY, width, height);
    }

    #endregion


    #region Types


    /// <summary>
    /// Low, LowHigh and LowMedHigh name the size variants that exist as separate textures. The
    /// Recalculate and Custom values instead derive the displayed size from one source.
    /// </summary>
    public enum Capabilities
    {
        Low,
        LowHigh,
        LowMedHigh,
        None,
        RecalculateFromHd,
        RecalculateFromLd,
        CustomFromLd,
        CustomFixed
    }

    /// <summary>
    /// Which dimensions are overridden with the full screen size after scaling.
    /// </summary>
    public enum StretchMode
    {
        None,
        FullWidth,
        FullHeight,
        FullScreen
    }

    /// <summary>
    /// The point of the rectangle that is placed at the object's position.
    /// </summary>
    public enum Anchors

    {
        Left,
        Right,
        Center,
        CenterTop,
        CenterBottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }


    #endregion








}
