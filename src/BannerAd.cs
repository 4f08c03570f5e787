/*
 * Unity component that keeps one banner on screen through BannerManager and records its status
 * from listener callbacks. Awake removes duplicates and otherwise calls ReInit, which prepares,
 * loads and shows the banner. Enabling and disabling the component show and hide the banner, and
 * app pause pauses or resumes ads. Callback work that needs Unity, such as starting the retry
 * coroutine, is queued under a lock with MarshalEventToUnity and run by Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class BannerAd : MonoBehaviour, BannerManager.IBannerAdListener
{
	public BannerManager.BannerSize Size = BannerManager.BannerSize.FullWidth90dpMaxHeight;
	public BannerManager.BannerPlacement Placement = BannerManager.BannerPlacement.SeparateFromGameAtBottomCenter;
	public Color BackgroundColor = new Color( 0, 0, 0 );
	public string MyAdUnit = "ca-app-pub-3940256099942544/6300978111";
	public bool DoNotDestroy;
	[HideInInspector]
	public string Identity = System.Guid.NewGuid().ToString();
	string info = "Initializing banner..";

	protected ScreenOrientation lastOrientation;

	public bool IsDynamicSize { get { return this.Size == BannerManager.BannerSize.FullWidth90dpMaxHeight; } }

	/// <summary>
	/// Separate placements are negated gravity values, so all of them are negative and all overlay
	/// placements are positive; for example, SeparateFromGameAtBottomCenter is -81.
	/// </summary>
	public bool IsSeparate { get { return (int)this.Placement < 0; } }

	void Awake()
	{
		var banner = Object.FindObjectsOfType<BannerAd>();
		// Another enabled BannerAd already owns the banner. This copy disables itself first, so
		// later duplicates do not count it, then destroys its GameObject.
		if( banner.Any( o => o != this && o.enabled ) )
			{ this.enabled = false; Destroy( this.gameObject ); }
		else
		{
			if( this.DoNotDestroy )
				DontDestroyOnLoad( this.gameObject );
			this.ReInit();
		}
	}

	void Update()
	{
		// Only the full-width size depends on screen width, so only it is prepared again after a
		// rotation. ReInit stores the new orientation, so this fires once per change.
		if( this.IsDynamicSize && this.lastOrientation != Screen.orientation )
		{
			Debug.Log( "Screen orientation changed, reinitializing dynamic banner.." );
			this.ReInit();
		}

		if( this.hasMarshalledEventsWaiting )
		{
			System.Action[] events;
			// The queue is copied and cleared under the lock, and the actions then run outside it.
			// The lock is not held while they run, and anything queued meanwhile waits for the
			// next frame. A failing action is logged without stopping the rest.
			lock( this.marshalledEvents )
			{
				events = this.marshalledEvents.ToArray();
				this.marshalledEvents.Clear();
				this.hasMarshalledEventsWaiting = false;
			}

			foreach( var call in events )
			{
				try
				{
					call();
				}
				catch( System.Exception ex )
				{
					Debug.LogException( ex, this );
				}
			}
		}
	}

	void OnEnable()
	{
		BannerManager.LoadAd();
		BannerManager.ShowBanner();
	}

	void OnDisable()
	{
		BannerManager.HideBanner();
	}

	void OnApplicationPause( bool pauseStatus )
	{
		if( pauseStatus )
			BannerManager.PauseAds();
		else
			BannerManager.ResumeAds();
	}

	public void ReInit()
	{
		this.lastOrientation = Screen.orientation;
		BannerManager.Prepare( this.MyAdUnit, this.Size, this.Placement, this.BackgroundColor, this );
		BannerManager.LoadAd();
		BannerManager.ShowBanner();
	}

	#region Private/Protected

	protected IEnumerator RetryLater_Coroutine( int seconds )
	{
		Debug.Log( string.Format( "Retrying to load banner ad in {0} sec..", seconds ) );
		yield return new WaitForSeconds( seconds );
		// A banner disabled during the wait skips the reload.
		if( this.enabled )
		{
			Debug.Log( "Retrying to load banner ad now." );
			BannerManager.LoadAd();
		}
	}

	protected void MarshalEventToUnity( System.Action call )
	{
		lock( this.marshalledEvents )
		{
			this.marshalledEvents.Add( call );
			this.hasMarshalledEventsWaiting = true;
		}
	}

	#endregion


	#region IBannerAdListener

	protected bool hasMarshalledEventsWaiting;
	protected List<System.Action> marshalledEvents = new List<System.Action>();

	public virtual void OnAdRequestFailed( BannerManager.AdRequestErrorCode errorCode )
	{
		// The status text is written directly, while the coroutine start is marshalled because
		// StartCoroutine must run on Unity's main thread.
		this.info = "Ad request failed with error " + errorCode.ToString();
		this.MarshalEventToUnity( () =>
			{
				this.StartCoroutine( this.RetryLater_Coroutine( 60 ) );
			} );
	}

	public virtual void OnAdSwitched( bool isPersonalized )
	{
		this.info = "New ad loaded (" + ( isPersonalized ? "personalized" : "non-personalized" ) + ").";
		Debug.Log( "Banner ad switched (" + ( isPersonalized ? "personalized" : "non-personalized" ) + ")." );
	}

	public virtual void OnAdShowingOverlay()
	{
		this.info = "Ad expanded.";
	}

	public virtual void OnAdClickedLeavingApp()
	{
		this.info = "Ad clicked.";
	}

	public virtual void OnAdClosedReturningToApp()
	{
		this.info = "Returned from ad.";
	}

	#endregion
}
