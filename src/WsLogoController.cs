/*
 * Reports when a logo sequence has played for the length of its audio clip. Start records the
 * start time, the clip length and the original pixel insets of three textures. Update then sets
 * done once the elapsed time passes the clip length plus 0.2 s.
 */
using UnityEngine;
using LitJson;

public class WsLogoController : MonoBehaviour
{
    // settings

    public GUITexture Icon;
    public GUITexture Glow;
    public GUITexture FxA;
    public GUITexture FxB;
    public GUITexture TypeA;
    public GUITexture TypeB;

    public Color GlowColA;
    public Color GlowColB;

    public AudioSource Audio;
    [HideInInspector]
    public bool done;

    private float tOffset;
    private float tTotal = 1f;
    private Rect orig;
    private Rect origG;
    private Rect origFxB;
    private GetAudioData aData;

    // methods
    void Start()
    {
        aData = Audio.GetComponent<GetAudioData>();
        tTotal = Audio.clip.length;
        orig = Icon.pixelInset;
        origG = Glow.pixelInset;
        origFxB = FxB.pixelInset;
        tOffset = Time.time;
    }

    // events
    void Update()
    {
        // Example: with a 3 s clip, done becomes true 3.2 s after Start; the default tTotal of 1
        // only applies before Start runs.
        done = Time.time - tOffset >= tTotal + 0.2f;
    }
}
