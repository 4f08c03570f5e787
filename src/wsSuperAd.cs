/*
 * Loads an ad image and shows it as a child GUITexture, placed according to AdMode and Alignment.
 * Update starts loadImages whenever there is no display texture, no delivered texture and no load
 * running. loadImages reads a key from ca and uses GlobalInit's cached texture when it is wide
 * enough. Otherwise it downloads caa plus the key and caches the result, then createAdField builds
 * and positions the texture. Start corrects inconsistent settings before the first Update, and
 * sizes scale by GlobalInit.Setting.SizeMode.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class wsSuperAd : MonoBehaviour
{
    public enum SuperAdModes : int { Smart, SmartRefAlign, Legacy, TextureOnly }
    public SuperAdModes AdMode = SuperAdModes.SmartRefAlign;

    public enum AlignModes : int { Left, Right, Center, TopCenter, TopLeft, TopRight, BottomCenter, BottomLeft, BottomRight }
    public AlignModes Alignment = AlignModes.Center;

    public GUITexture ReferenceField;

    public string ca = string.Empty;
    public string caa = string.Empty;
    public string cla = string.Empty;

    [HideInInspector]
    public Texture2D deliveredTexture;
    [HideInInspector]
    public GUITexture displayTex;

    private string deliveredMsg = string.Empty;
    private bool loading;
    private bool swapNow;
    private bool clicked;

    private int useBackLink;
    public GUIText adlog;

    void Start()
    {
        
        // Falls back to Smart because SmartRefAlign reads ReferenceField in both Update and
        // createAdField.
        if (AdMode == SuperAdModes.SmartRefAlign && !ReferenceField)
        {
            AdMode = SuperAdModes.Smart;
            Debug.LogError("[wsSuperAd]: You try to align the ad, but the ReferenceField is empty.");
        }

        // Legacy placement in createAdField is fixed near the top centre of the screen, at (0.5,
        // 0.95).
        if (AdMode == SuperAdModes.Legacy && Alignment != AlignModes.TopCenter)
        {
            Alignment = AlignModes.TopCenter;
            Debug.LogWarning("[wsSuperAd]: Legacy ad can only be aligned to top center.");
        }

        useBackLink = PlayerPrefs.GetInt("GsSBL");
    }

    void Update()
    {
        if (displayTex)
        {
            if (AdMode == SuperAdModes.SmartRefAlign)
            {
                // The ad copies the reference field's colour every frame.
                displayTex.color = ReferenceField.color;
            }
        }
        else
        {
            // After a failed or empty load, loading clears six seconds later and the next frame
            // retries; a successful load sets displayTex or deliveredTexture, which stops further
            // loads.
            if (!loading && displayTex == null && deliveredTexture == null)
            {
                loading = true;
                StartCoroutine(loadImages());
            }
        }
    }

    IEnumerator loadImages()
    {
        WWW _data = new WWW(ca);
        yield return _data;

        if (string.IsNullOrEmpty(_data.error))
        {
            var _imgUrl = _data.text;

            if (!string.IsNullOrEmpty(_imgUrl))
            {
                // A cached texture under 100 px wide is treated as a miss and triggers a download.
                Texture2D _cached = GlobalInit.FromAdCache(_imgUrl);

                if (_cached.width < 100)
                {
                    var _aTex = new WWW(caa + _imgUrl);
                    yield return _aTex;

                    if (_aTex.isDone && string.IsNullOrEmpty(_aTex.error) && _aTex.texture)
                    {
                        createAdField(_aTex.texture);
                        GlobalInit.ToAdCache(_aTex);
                    }
                }
                else
                {
                    createAdField(_cached);
                }
                
            }
        }

        // The six-second wait runs on success as well as on failure, so it spaces out any retries.
        yield return new WaitForSeconds(6.0f);
        loading = false;

        yield break;
    }

    void createAdField(Texture tex)
    {
        var _adField = new GameObject("sField");
        _adField.transform.parent = transform;
        // A zero x/y scale makes the size on screen come only from pixelInset, in pixels.
        _adField.transform.localScale = new Vector3(0, 0, 1);

        displayTex = _adField.AddComponent<GUITexture>();
        displayTex.texture = tex;

        switch (AdMode)
        {
            case SuperAdModes.Smart:
                displayTex.transform.localPosition = Vector3.zero;
                displayTex.pixelInset = getAlignedRect(tex.width, tex.height);
                break;
            case SuperAdModes.SmartRefAlign:
                displayTex.transform.position = ReferenceField.transform.position;
                displayTex.pixelInset = getAttachedRect(tex.width, tex.height, ReferenceField.pixelInset);
                break;
            case SuperAdModes.Legacy:
                displayTex.transform.localPosition = new Vector3(.5f, .95f, 1);
                displayTex.pixelInset = getAlignedRect(tex.width, tex.height);
                break;
            case SuperAdModes.TextureOnly:
                // In TextureOnly mode the GUITexture object is removed and only the texture is
                // kept; both callers pass Texture2D values, so the cast holds.
                Destroy(displayTex.gameObject);
                deliveredTexture = (Texture2D)tex;
                break;
            default:
                break;
        }
    }

    Rect getAttachedRect(float w, float h, Rect attachTo)
    {
        // Example: a width of 320 becomes 149 under "ld" (320 / 2.15 rounded) and 238 under "md"
        // (that value times 1.6, rounded); other modes keep 320.
        switch (GlobalInit.Setting.SizeMode())
        {
            case "ld":
                w = Mathf.Round(w / 2.15f);
                h = Mathf.Round(h / 2.15f);
                break;

            case "md":
                w = Mathf.Round((w / 2.15f) * 1.6f);
                h = Mathf.Round((h / 2.15f) * 1.6f);
                break;

            default:
                break;
        }

        // The ad's right edge sits on the anchor, and its top edge is 2 px below the reference
        // inset's bottom edge.
        return new Rect(-w, attachTo.y + -(h + 2), w, h);
    }

    Rect getAlignedRect(float w, float h)
    {
        
        // Uses the same size scaling as getAttachedRect.
        var newWidth = (GlobalInit.Setting.SizeMode() == "ld") ? Mathf.Round(w / 2.15f) : (GlobalInit.Setting.SizeMode() == "md") ? Mathf.Round(((w / 2.15f) * 1.6f)) : w;
        var newHeight = (GlobalInit.Setting.SizeMode() == "ld") ? Mathf.Round(h / 2.15f) : (GlobalInit.Setting.SizeMode() == "md") ? Mathf.Round(((h / 2.15f) * 1.6f)) : h;

        float x;
        float y;

        // The offsets put the named point of the ad on the anchor; for example, Center with
        // 200x100 gives (-100, -50), and TopCenter hangs the ad below the anchor.
        switch (Alignment)
        {
            case AlignModes.Left:
                x = 0;
                y = -(newHeight * .5f);
                break;
            case AlignModes.Right:
                x = -newWidth;
                y = -(newHeight * .5f);
                break;
            case AlignModes.Center:
                x = -(newWidth * .5f);
                y = -(newHeight * .5f);
                break;
            case AlignModes.TopCenter:
                x = -(newWidth * .5f);
                y = -newHeight;
                break;
            case AlignModes.TopLeft:
                x = 0;
                y = -newHeight;
                break;
            case AlignModes.TopRight:
                x = -newWidth;
                y = -newHeight;
                break;
            case AlignModes.BottomCenter:
                x = -(newWidth * .5f);
                y = 0;
                break;
            case AlignModes.BottomLeft:
                x = 0;
                y = 0;
                break;
            case AlignModes.BottomRight:
                x = -newWidth;
                y = 0;
                break;
            default:
                x = -(newWidth * .5f);
                y = -(newHeight * .5f);
                break;
        }
        return new Rect(x, y, newWidth, newHeight);
    }
}
