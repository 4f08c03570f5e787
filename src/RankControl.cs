/*
 * Sizes and hides the rank textures once at scene start, then plays a timed star sequence when a
 * rank is passed in. The resolution flag read in Start picks both the textures and the animation
 * clip names, so Start must run before callRankAnim. animateNow reveals the stars across several
 * waits and hands rank 4 to PerfectCharge. It then checks once whether the car's star total
 * unlocks the next car. PerfectCharge starts Rumble, so the flash and the shake keep running while
 * animateNow moves on to the unlock check.
 */
using UnityEngine; 
using System.Collections;

/// <summary>
/// Shows the finish rank as one to three stars, a perfect flash for rank 4, and a one-time car
/// unlock banner; all elements start hidden until callRankAnim runs.
/// </summary>
public class RankControl : MonoBehaviour {
	public GUITexture StarA;
	public GUITexture StarB;
	public GUITexture StarC;
	public GUITexture Perfect;
	
	public GUITexture PerfectEffect;
	public GUITexture UnlockCar;
	
	public Texture StarLD, StarHD; 
	public Texture PerfectLD, PerfectHD, PerfectFx;
	public Texture UnlockCarLD, UnlockCarHD;
	
	public AudioSource AudioStar;
	public AudioSource AudioPerfect;
	
	/// <summary>
	/// Set once in Start from the global setting; it selects the HD or LD textures and the matching
	/// clip names in animateNow.
	/// </summary>
	private bool hd;
	
	void Start () {
		hd = GlobalInit.Setting.IsHD;
		
		StarA.texture = (hd ? StarHD : StarLD);
		StarB.texture = (hd ? StarHD : StarLD);
		StarC.texture = (hd ? StarHD : StarLD);
		
		// A negative half width and half height in the inset center each star on its transform
		// position, at the texture's own pixel size.
		Rect initialStarSize 	= ( hd ? new Rect( -StarHD.width/2f, -StarHD.height/2f, StarHD.width, StarHD.height ) : new Rect( -StarLD.width/2f, -StarLD.height/2f, StarLD.width, StarLD.height ) );
		
		StarA.pixelInset 		= 
		StarB.pixelInset 		= 
		StarC.pixelInset 		= initialStarSize;
		
		Rect perfectDesiredRect = ( hd ? new Rect( -PerfectHD.width/2f, -PerfectHD.height/2f, PerfectHD.width, PerfectHD.height ) : new Rect( -PerfectLD.width/2f, -PerfectLD.height/2f, PerfectLD.width, PerfectLD.height ) );
		
		Perfect.texture 		= ( hd ? PerfectHD : PerfectLD );
		Perfect.pixelInset 		= perfectDesiredRect;
		
		// The effect starts as a zero-size rect, and PerfectCharge grows it outward from this
		// point.
		PerfectEffect.pixelInset = new Rect( 0, 0, 0, 0 );
		
		// The banner is centered horizontally on its transform and offset vertically by the screen
		// height less its own height.
		Rect unlockCarRect = hd ? 
			new Rect( -UnlockCarHD.width/2f, Screen.height - UnlockCarHD.height, UnlockCarHD.width, UnlockCarHD.height ) :
			new Rect( -UnlockCarLD.width/2f, Screen.height - UnlockCarLD.height, UnlockCarLD.width, UnlockCarLD.height );
			
		UnlockCar.texture = ( hd ? UnlockCarHD : UnlockCarLD );
		UnlockCar.pixelInset = unlockCarRect;
		
		UnlockCar.enabled 	= 
		PerfectEffect.enabled = 
		Perfect.enabled 	= 
		StarC.enabled 		= 
		StarB.enabled 		= 
		StarA.enabled 		= false;
	}
	
	/// <summary>
	/// Values outside 1 to 4 are clamped, so 0 shows one star and 7 plays the perfect sequence. The
	/// animation runs as a coroutine, so this call returns at once.
	/// </summary>
	public void callRankAnim(int rank) {
		
		rank = Mathf.Clamp(rank, 1, 4);

		StartCoroutine(animateNow(rank));
	}
	
	IEnumerator animateNow(int rank) {
		
		string animStarsIn, animStarsIdle;
		
		// The HD flag picks the clip suffix the same way it picked the textures in Start.
		animStarsIn = ( hd ? "rank_star_in_hd" : "rank_star_in_ld" );
		animStarsIdle = ( hd ? "rank_star_idle_hd" : "rank_star_idle_ld" );

		switch(rank) {
			case 1:
				// Rank 1 reveals only StarB at its scene position, and its sound plays after the
				// in-animation wait rather than at the reveal.
				StarB.enabled = true;
				StarB.GetComponent<Animation>().Play(animStarsIn);
				
				yield return new WaitForSeconds(0.6f);
				
				StarB.GetComponent<Animation>().Play(animStarsIdle);
				AudioStar.Play();
				break;
			case 2:
				StarA.enabled = true; 
				// Rank 2 moves the two stars to fixed viewport positions, with StarA at x 0.425
				// and StarB at x 0.575, so they sit 0.15 apart.
				StarA.transform.position = new Vector3(0.575f-0.15f, 0.5f, 4);
				StarA.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.3f);
				StarB.enabled = true;
				StarB.transform.position = new Vector3(0.575f, 0.5f, 4);
				StarB.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.6f);
				StarA.GetComponent<Animation>().Play(animStarsIdle);
				StarB.GetComponent<Animation>().Play(animStarsIdle);
				
				break;
			case 3:
				StarA.enabled = true;
				StarA.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.3f);
				StarB.enabled = true;
				StarB.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.3f);
				StarC.enabled = true;
				StarC.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.6f);
				
				StarA.GetComponent<Animation>().Play(animStarsIdle);
				StarB.GetComponent<Animation>().Play(animStarsIdle);
				StarC.GetComponent<Animation>().Play(animStarsIdle);
				
				break;
			case 4:
				// The waits here are 0.2 seconds instead of the 0.3 used for rank 3, so the three
				// stars land faster before the perfect flash.
				StarA.enabled = true;
				StarA.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.2f);
				StarB.enabled = true;
				StarB.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.2f);
				StarC.enabled = true;
				StarC.GetComponent<Animation>().Play(animStarsIn);
				AudioStar.Play();
				
				yield return new WaitForSeconds(0.3f);
				// PerfectCharge is started but not awaited, so the idle clips and the unlock check
				// below run while the flash is still growing.
				StartCoroutine( PerfectCharge() );
				AudioPerfect.Play();
				
				StarA.GetComponent<Animation>().Play(animStarsIdle);
				StarB.GetComponent<Animation>().Play(animStarsIdle);
				StarC.GetComponent<Animation>().Play(animStarsIdle);
				
				break;
		}
		
		// Only LoadCar values 1 to 4 can show the banner; any other value skips it.
		switch( GlobalInit.GameState.LoadCar ) {
			case 1:
				// The key records that this banner was already shown. Only its presence is tested,
				// never its stored 0, so each banner appears at most once per saved profile.
				if(!PlayerPrefs.HasKey("ElegantE")) {
					// Adds both getRankTotalBase totals (true and false) for the CarStates entry
					// at LoadCar-1 and compares the sum with requiredStars of the entry at
					// LoadCar; for example, 7 + 5 = 12 against 12 unlocks the car.
					if(GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, true) + GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, false) >= GlobalInit.CarStates[GlobalInit.GameState.LoadCar].requiredStars ){
						UnlockCar.enabled = true;
						UnlockCar.GetComponent<Animation>().Play();
						PlayerPrefs.SetInt("ElegantE", 0);
					}
				}
				break;
			case 2:
				if(!PlayerPrefs.HasKey("MountainE")) {
					if(GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, true) + GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, false) >= GlobalInit.CarStates[GlobalInit.GameState.LoadCar].requiredStars ){
						UnlockCar.enabled = true;
						UnlockCar.GetComponent<Animation>().Play();
						PlayerPrefs.SetInt("MountainE", 0);
					}
				}
				break;
			case 3:
				if(!PlayerPrefs.HasKey("CountryE")) {
					if(GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, true) + GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, false) >= GlobalInit.CarStates[GlobalInit.GameState.LoadCar].requiredStars ){
						UnlockCar.enabled = true;
						UnlockCar.GetComponent<Animation>().Play();
						PlayerPrefs.SetInt("CountryE", 0);
					}
				}
				break;
			case 4:
				if(!PlayerPrefs.HasKey("VillainE")) {
					if(GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, true) + GlobalInit.GameState.getRankTotalBase(GlobalInit.CarStates[GlobalInit.GameState.LoadCar-1].Name, false) >= GlobalInit.CarStates[GlobalInit.GameState.LoadCar].requiredStars ){
						UnlockCar.enabled = true;
						UnlockCar.GetComponent<Animation>().Play();
						PlayerPrefs.SetInt("VillainE", 0);
					}
				}
				break;
		}	
	}
	
	/// <summary>
	/// Fades in a gray overlay while growing it to a square about twice the screen width. After
	/// half a second it reveals the Perfect texture with its clip and a shake, then fades the
	/// overlay out.
	/// </summary>
	IEnumerator PerfectCharge() {
		
		Color _initColor = new Color(0.5f, 0.5f, 0.5f,0);
		
		PerfectEffect.color = _initColor;
		PerfectEffect.enabled = true;
		
		float _lerpA = 0;
		float _charge;
		
		// _lerpA rises by 2.5 per second, so growing takes about 0.4 seconds at any frame rate.
		// The loop ends on the first frame past 1, so the last size and alpha slightly overshoot
		// twice the width and 0.65.
		while( _lerpA <= 1 ) {
			_lerpA += Time.deltaTime * 2.5f;
			
			// Example: on a 1000-pixel-wide screen at _lerpA 0.5, the inset is 1000 by 1000
			// pixels, centered on the transform.
			_charge = Screen.width*2 * _lerpA;
			
			PerfectEffect.color = new Color(0.5f,0.5f,0.5f, 0.65f*_lerpA);
			PerfectEffect.pixelInset = new Rect(-_charge*0.5f,-_charge*0.5f, _charge, _charge);
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Perfect.enabled = true;
		Perfect.GetComponent<Animation>().Play();
		
		StartCoroutine( Rumble(Perfect.transform, 1.0f) );
		
		// The fade starts from whatever alpha the grow loop ended on, about 0.65. At 0.5 per
		// second it takes about 1.3 seconds, and the last assignment can land at or just below
		// zero.
		float _lerpB = PerfectEffect.color.a;
		
		while(_lerpB > 0) {
			_lerpB -= Time.deltaTime * 0.5f;
			
			PerfectEffect.color = new Color(0.5f,0.5f,0.5f, _lerpB);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Shakes the element for duration seconds, then puts it back exactly where it started.
	/// </summary>
	IEnumerator Rumble(Transform element, float duration){
		Vector3 _origine = element.position;
	    while (duration > 0) {
	        // Each frame the position is computed from the saved origin, not from the last frame,
	        // so the shake cannot drift. The lerp factor is the frame time, so at 60 fps the
	        // offset is about 1/60 of a random vector up to 0.5 units long.
	        element.position = Vector3.Lerp(_origine, _origine + Random.insideUnitSphere * 0.5f, Time.deltaTime);

	        duration -= Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
	    }
		
	    element.position = _origine;
	}
}
