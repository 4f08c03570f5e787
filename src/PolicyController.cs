using UnityEngine;
using System.Collections;
using System.Text;

public class PolicyController : MonoBehaviour {
    /// <summary>
    /// Near-black and light grey, both at half alpha; Update blends the camera background from the
    /// first to the second.
    /// </summary>
    Color backgroundStart=new Color(10f/255,10f/255,10f/255,0.5f),backgroundEnd=new Color(220f/255,220f/255,220f/255,0.5f);

  [Header("BASE")]
  public GUITexture Headline;
  public GUITexture Header;
  [Header("SCROLL-FIELD")]
  public GUITexture ScrollBar;
  public GUITexture ScrollBucket;
  public GUITexture ScrollBackground;
  public GUIText txField;
  [Header("BUTTONS")]
  public GUITexture Agree;
  public GUITexture Info;
  [Header("MISC")]
  [Range(0f, 1f)] public float txBias;
  
  /// <summary>
  /// Start sets this to false, so Update takes the touch path; the mouse-drag path runs only when
  /// it is true.
  /// </summary>
  bool desktop;
  /// <summary>
  /// len is the line count; from is the first visible line, worked out each frame; curFrom starts
  /// at -1 so the first Update always builds the text; fading counts running fade coroutines, and
  /// clicks are ignored while it is above zero.
  /// </summary>
  int len,from,fading,curFrom=-1;
  float fSize;
  /// <summary>
  /// Vertical span, in viewport units, that the scroll bucket moves through as txBias goes from 0
  /// to 1.
  /// </summary>
  Range bucketRange;
  string[] msgSplitted;
  GUITexture refTex;
  string curText;

  /// <summary>
  /// Headings are 1.5 times the field's font size, so fontSize 20 gives size=30; lines are broken
  /// by hand with "\n" because Start splits on newlines and scrolling moves whole lines.
  /// </summary>
  string getNewPrivacyText{get{return "<b><size="+Mathf.RoundToInt(fSize*1.5f)+">Information about privacy:</size></b>\nTo keep this app free for you, we utilize Google services. Identifiers from your de-\nvice are used to personalise content and ads, to provide social media features and/\nor to analyse traffic.\nThese identifiers and other information from your device might also be shared with \nsocial media, advertising and analytics partners. Learn more about how data is used\nby our partners by clicking the <b>More Information</b> button below.";}}
  string getWithdrawText{get{return "You can <b>REVOKE YOUR CONSENT AT ANY TIME</b> by uninstalling this app.";}}
  string getEulaText{get{return "<b><size="+Mathf.RoundToInt(fSize*1.5f)+">End User License Agreement (\"EULA\")</size></b>\nof Brightleaf Games GbR (\"we\" / \"us\") for any of our software products.\n\n<i>By installing the software you acknowlege that you have understood and agreed to </i>\n<i>these terms. You are legally bound to them as long as you are in the possession of a </i>\n<i>copy of the software.</i>\n\n1. License: We grant to you a non-exclusive license to use a single copy of the sof\n   tware for your personal, non-commercial home entertainment on your device, bound\n   to your device account you used to download it. You cannot sell or transfer the \n   license.\n\n2. Restrictions: You are prohibited from decompiling, disassembling or reverse engi\n   neering (or otherwise attempting to gain access to source code), editing, modify\n   ing, publishing, offering, renting or broadcasting any part of the software.\n\n3. Ownership: The software is property of Brightleaf Games (who retain all right,\n   title and interest in it and reserve all rights not explicitly expressed in here)\n   and is subject to German and international copyright as well as intellectual \n   property laws and treaties.\n\n4. Limited Warranty: ALL WARRANTIES, EXPRESSED OR IMPLIED, INCLUDING, BUT NOT LIMIT\n   ED TO, WARRANTIES OF MERCHANTABILITY, FITNESS FOR A PARTICULAR PURPOSE, TITLE, A\n   ND NON-INFRINGEMENT, OR WARRANTIES THAT THE SOFTWARE WILL BE ERROR-FREE, SECURE \n   OR VIRUS-FREE, ARE HEREBY EXPRESSLY DISCLAIMED, TO THE MAXIMUM EXTENT PERMITTED \n   BY APPLICABLE LAW.\n\n5. Limited Liability: IN NO EVENT SHALL WE BE LIABILITY TO YOU FOR ANY DIRECT DAMAG\n   ES, LOSSES, OR CAUSES OF ACTION ARISING OUT OF OR RELATING TO THIS EULA AND/OR Y\n   OUR USE OF THE SOFTWARE EXCEEDING THE AMOUNT PAID BY YOU FOR THE SOFTWARE. IN NO\n   EVENT WILL WE BE LIABLE FOR ANY INDIRECT, SPECIAL, INCIDENTAL, CONSEQUENTIAL, OR\n   ANY OTHER TYPE OF DAMAGES (INCLUDING WITHOUT LIMITATION DAMAGES RELATING TO LOST\n   PROFITS, LOSS OF DATA, PRIVACY, NEGLIGENCE OR OTHER DUTY OF CARE), EVEN IF WE HA\n   VE BEEN ADVISED OF THE POSSIBILITY OF SUCH DAMAGES. You understand and agree tha\n   t it would not be economically or reasonably possible for us to provide the soft\n   ware to you without these limitations.\n\n6. Governing Law & Venue: This EULA will be governed by and construed in accordance\n   with the laws of Germany. Venue for any action hereunder shall lie exclusively i\n   n the state and courts of Germany and you hereby consent and submit to the perso\n   nal jurisdiction of such courts.\n\n7. INDEMNIFICATION: You agree to indemnify, defend and hold us harmless, including \n   our respective employees, officers, directors and personnel from any claims, los\n   ses, damages, liabilities, including attorneys' fees, arising out of your violat\n   ion of this EULA and/or your use or misuse of the software.\n\n8. Privacy Statement: We may use means to verify the validity of your license while\n   you use the software. No personal or identifying information will be collected o\n   r stored by us.\n   We may collect anonymous usage statistics for purposes of improving the product.\n   This data is not shared with third parties and can't be used for identification.\n\n<i>Severability Clause:</i> Should any of the above statements be declared void or unenfor\nceable under the laws of your jurisdiction, the other statements shall still apply \nand the statements in question shall be interpreted, construed or reformed to the e\nxtent reasonably required to render it valid, enforceable and consistent with the o\nriginal intent underlying such provision, and such invalidity or unenforceability w\nill not affect any other provision of this EULA. The German language version of thi\ns EULA will control its interpretation.";}}
  string getProductText{get{return "<b><size="+Mathf.RoundToInt(fSize*1.5f)+">Product-Specific Agreement & Information: </size></b>\nThe cars in this game are artistic interpretations which may have similarities to t\nheir original models, but do in no way resemble or represent them (power, behavior,\nsound etc. are freely modelled for purposes of dramatic effect).\n\nWe reserve the right to make any changes on any car or mission within upcoming rele\nases, irrespective of whether the car or mission was purchased via in-app purchasem\nent or was part of a free or paid mission package. Items purchased in the game cann\not be returned, but can be refunded on a per-case basis.\n\nAfter purchasing the 'ad free' package via in-app purchasements, ads can, for verif\nication purposes, only be deactivated when there is an active connection to your Go\nogle account or the Google Play store at the time you start the game.\n\nWe cannot guarantee the in-app billing service to be available at all times.\nThis app is ad-supported. We are not affiliated with any of the advertisers, who ar\ne solely liable for their content.";}}

	void Start() {
      // Must be read before the text getters below are called, since they size their headings from
      // fSize.
      fSize=txField.fontSize;

	  desktop=false;
      // refTex is the panel that layout, the bucket range and drag hit tests are all measured
      // against, so it must be found before arrangeImmediate runs.
      refTex=GameObject.Find("base").GetComponent<GUITexture>();

	  arrangeImmediate();
      // Min is the bucket's height after arrangeImmediate placed it level with refTex; Max lies
      // below it, e.g. y 0.5, inset height 400, screen 800 gives 0.5-400*0.715/800=0.1425, so Max
      // is below Min and the bucket moves down as the ratio grows.
      bucketRange=new Range(){Min=ScrollBucket.transform.position.y,Max=refTex.transform.position.y-refTex.pixelInset.height*0.715f/Screen.height};
      // The four texts are joined with blank lines between them and cut into single lines for the
      // 14-line window.
      msgSplitted=(getNewPrivacyText+"\n\n"+getWithdrawText+"\n\n"+getEulaText+"\n\n"+getProductText).Split(new char[]{'\n'});
      len=msgSplitted.Length;
      blendContent(true);
	}
    void Update() {
        // Lerp clamps its t, so after one second since level load the background stays at
        // backgroundEnd.
        GetComponent<Camera>().backgroundColor=Color.Lerp(backgroundStart,backgroundEnd,Time.timeSinceLevelLoad);

      // Buttons react only on mouse release and only once every fade has finished.
      if(fading < 1 && Input.GetMouseButtonUp(0)) {
        if(Info.enabled && Info.HitTest(Input.mousePosition)){}
        // Accepting stores consent, sets the global flag and the FirstStart preference, then loads
        // the next level.
        if(Agree.enabled && Agree.HitTest(Input.mousePosition)) {
          AdConsentManager.SetNewAdConsent("pub-0000000000000000",true,false);
          GlobalInit.PolicyConsented=true;
          PlayerPrefs.SetInt("FirstStart",1);
		  Application.LoadLevel("loader_aml");
        }
      }
      if(desktop) {
        if(Input.GetMouseButton(0) && refTex.HitTest(Input.mousePosition)) {
          // While the button is held over the panel, each unit of mouse Y movement shifts the bias
          // by 0.01.
          txBias=Mathf.Clamp01(txBias+Input.GetAxis("Mouse Y")*0.01f);
        }
      } else {
        // Each touch over the panel that has not ended adds its own movement, so two fingers
        // scroll twice as fast; a 100-pixel upward drag adds 0.1.
        for(int i=0,count=Input.touchCount; i<count; i++) {
          Touch touch=Input.GetTouch(i);
          if(touch.phase!=TouchPhase.Ended && refTex.HitTest(touch.position)) {
            txBias=Mathf.Clamp01(txBias+touch.deltaPosition.y*0.001f);
          }
        }
      }

      from=Mathf.Clamp(Mathf.RoundToInt(len*txBias),0,len-14);
      // The window string is rebuilt only when the first line changes, not every frame.
      if(from != curFrom) {
        curText=msgCurrent(from,Mathf.Min(from+13,len));
        curFrom=from;
      }
      txField.text=curText;

      manageScrollbar();
    }

    void manageScrollbar() {
      // The ratio is txBias*1.15 clamped to 1, so the bucket reaches the bottom once txBias is
      // about 0.87; z stays 3, as set in arrangeImmediate.
      ScrollBucket.transform.position=new Vector3(ScrollBucket.transform.position.x,bucketRange.GetRangeValue(Mathf.Clamp01(txBias+0.15f*txBias)),3f);
    }

    /// <summary>
    /// Joins lines starts to ends inclusive with "\n" and adds none after the last; starts is
    /// raised to 0 and ends is lowered to the last index.
    /// </summary>
    string msgCurrent(int starts,int ends) {
      StringBuilder sb=new StringBuilder();
      for(int i=Mathf.Max(0,starts),cnt=Mathf.Min(ends,msgSplitted.Length-1); i<=cnt; i++) {
        sb.Append(msgSplitted[i]);
        if(i<cnt) {
          sb.Append("\n");
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Starts one coroutine per element; each raises fading before its first wait, so all eight are
    /// counted in this frame and clicks stay blocked until the last one ends.
    /// </summary>
    void blendContent(bool visible) {
      StartCoroutine(fade(Headline,visible,true));
      StartCoroutine(fade(Header,visible,true));
      StartCoroutine(fade(ScrollBackground,visible,false));
      StartCoroutine(fade(ScrollBar,visible,false));
      StartCoroutine(fade(ScrollBucket,visible,false));
      StartCoroutine(fade(txField,visible));
      StartCoroutine(fade(Info,visible,false));
      StartCoroutine(fade(Agree,visible,false));
    }
    /// <summary>
    /// With overblend, the start colour is fixed (transparent grey when showing, half-alpha grey
    /// when hiding) rather than read from the texture, and the first wait is 0.25 s instead of 0.5
    /// s.
    /// </summary>
    IEnumerator fade(GUITexture tex,bool visible,bool overblend) {
      fading++;
      yield return new WaitForSeconds(overblend?0.25f:0.5f);
      float t,tOff;Color cur,to;
      cur=overblend?visible?new Color(0.5f,0.5f,0.5f,0):new Color(0.5f,0.5f,0.5f,0.5f):tex.color;
      to=visible?new Color(0.5f,0.5f,0.5f,0.5f):new Color(0.5f,0.5f,0.5f,0);
      // Enabled during the fade so that an element fading in can be seen; the final state is set
      // after the loop.
      tex.enabled=true;
      if(cur != to) {
        // The extra delay grows with the number of running fades; with all eight still counted it
        // is 0.4 s.
        if(fading>0) {yield return new WaitForSeconds(fading*0.05f);}
        tOff=Time.time;
        // The loop stops once t reaches 1.1, about 0.44 s at rate 2.5; Lerp clamps t, so the last
        // pass sets exactly the target colour.
        for(t=0f; t<1.1f;) {
          t=(Time.time-tOff)*2.5f;
          tex.color=Color.Lerp(cur,to,t);
          yield return new WaitForEndOfFrame();
        }
      }
      tex.enabled=visible;
      // Once the count drops back to zero, Update accepts clicks again.
      fading--;
    }
    /// <summary>
    /// The text fades black from alpha 0 to 1, with 0.1 s of delay per running fade (0.8 s with
    /// eight) and about 0.55 s of blending at rate 2.
    /// </summary>
    IEnumerator fade(GUIText tex,bool visible) {
      fading++;
      yield return new WaitForSeconds(0.5f);
      float t,tOff;Color cur,to;
      cur=tex.color;
      to=visible?new Color(0,0,0,1):new Color(0,0,0,0);
      tex.enabled=true;
      if(cur != to) {
        if(fading>0) {yield return new WaitForSeconds(fading*0.1f);}
        tOff=Time.time;
        for(t=0f; t<1.1f;) {
          t=(Time.time-tOff)*2f;
          tex.color=Color.Lerp(cur,to,t);
          yield return new WaitForEndOfFrame();
        }
      }
      tex.enabled=visible;
      fading--;
    }

    string formatFloatingText(string text,int maxLineLength) {
      string nText=string.Empty;
      if(text.Length>maxLineLength) {
        int sec=1;
        nText=text;
        for(int i=0,cmax=nText.Length;i<cmax;i++) {
          // Integer division equals 1 only while i is from 82*sec up to just under 164*sec; sec
          // then goes up at once, so i=82 triggers with sec 1, and the next trigger is i=164 with
          // sec 2.
          if(i/(82*sec)==1) {
            nText.Insert(i,"\n");
            sec++;
          }
        }
      }
      return nText;
    }

    void arrangeImmediate() {
      float _sw,_sh;
      _sw=Screen.width;
      _sh=Screen.height;
      // Margin in pixels by size mode: 16 for "ld", 26 for "md", 34 otherwise.
      float marginY=(GlobalInit.Setting.SizeMode()=="ld")?16:(GlobalInit.Setting.SizeMode()=="md"?26:34);

      // Pixel offsets are divided by screen size to get viewport units; e.g. width 600, margin 26,
      // screen width 1200 gives (600-52)*0.5/1200, about 0.228 to the right of refTex.
      ScrollBar.transform.position=new Vector3(refTex.transform.position.x+(refTex.pixelInset.width-marginY*2)*0.5f/_sw,refTex.transform.position.y,2);
      ScrollBucket.transform.position=new Vector3(refTex.transform.position.x+(refTex.pixelInset.width-marginY*2)*0.5f/_sw,refTex.transform.position.y,3);
      // Agree sits half a panel width to the right, Info half a width to the left, both
      // (height+margin)/2 pixels below refTex.
      Agree.transform.position=new Vector3(refTex.transform.position.x+refTex.pixelInset.width*0.5f/_sw,refTex.transform.position.y-(refTex.pixelInset.height+marginY)*0.5f/_sh,2);
      Info.transform.position=new Vector3(refTex.transform.position.x-refTex.pixelInset.width*0.5f/_sw,refTex.transform.position.y-(refTex.pixelInset.height+marginY)*0.5f/_sh,2);
    }
}

public class Popup {
  /// <summary>
  /// Hashed hint so GetControlID returns an ID matched to this control's call order in each GUI
  /// pass.
  /// </summary>
  private static int popupListHash=("PopupList").GetHashCode();
  public static bool List(Rect position,ref bool showList,ref int listEntry,string[] listContent) {
    int controlID=GUIUtility.GetControlID(popupListHash,FocusType.Passive);
    bool done=(false);

    // Mouse down inside the rect makes this the hot control and opens the list; a mouse up while
    // the list is open reports a finished choice.
    switch(Event.current.GetTypeForControl(controlID)) {
      case EventType.MouseDown:
      if(position.Contains(Event.current.mousePosition)) {
        GUIUtility.hotControl=controlID;
        showList=true;
      }break;
      case EventType.MouseUp:
      if(showList) {
        done=true;
      }break;
    }

      // listEntry must be a valid index into listContent, since the label shows that entry.
      GUI.Label(position,listContent[listEntry]);

    if(showList) {
      // Each entry gets its own height plus 20 pixels, so height 20 with 3 entries gives a
      // 120-pixel box.
      Rect listRect=new Rect(position.x,position.y,position.width,(position.height+20f)*listContent.Length);
      GUI.Box(listRect,string.Empty);
      listEntry=GUI.SelectionGrid(listRect,listEntry,listContent,1);
    }

    // The list is still drawn in the releasing pass and closed afterward, and the method returns
    // true for that pass only.
    if(done) {
      showList=false;
    }
    return done;
  }
}

// utility custom range
[System.Serializable]
public struct Range {
    public float Min, Max;
    /// <summary>
    /// Negative when Max is below Min, as with bucketRange; Center is still the midpoint.
    /// </summary>
    public float Size { get { return Max-Min; } }
    public float SizeHalf { get { return Size*0.5f; } }
    public float Center { get { return SizeHalf+Min; } }
    /// <summary>
    /// Linear from Min at ratio 0 to Max at 1, clamped; for Min 0.5, Max 0.1425 and ratio 0.5 it
    /// gives 0.32125.
    /// </summary>
    public float GetRangeValue(float ratio) { 
      if(ratio<=0)
        return Min;
      if(ratio>=1)
        return Max;
      return Min+(Max-Min)*Mathf.Max(0,Mathf.Min(1,ratio));
    }
    public float Convert01(float value) { // 0..1 [0, 0.5, 1]
        // When Min equals Max, every value returns here or at the next test, so the division never
        // gets a zero Size.
        if (value <= Min)
            return 0;
        if (value >= Max)
            return 1;
        return (value - Min) / Size;
    }
    /// <summary>
    /// Center maps to 0; for range 2 to 6, value 5 gives (5-4)/2=0.5.
    /// </summary>
    public float ConvertMinus1(float value) { // -1..1
        if (value <= Min)
            return -1;
        if (value >= Max)
            return 1;
        return (value - Center) / SizeHalf;
    }
    /// <summary>
    /// Scales against half the size without subtracting Center; for range -3 to 3, value 1.5 gives
    /// 3/6=0.5.
    /// </summary>
    public float ConvertSymMinus1(float value) {
        if (value <= Min)
            return -1;
        if (value >= Max)
            return 1;
        return (value * 2) / Size;
    }
    public bool InsideIncl(float value) { // bounds:on
        return Min <= value && Max >= value;
    }
    public bool InsideExcl(float value) { // bounds:off
        return Min < value && Max > value;
    }
}
