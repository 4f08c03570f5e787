/*
 * Unity component that wraps InterstitialManager for a scene. It loads an interstitial, offers it
 * through an on-screen button or opens it by itself, and keeps a minimum gap between openings.
 * IsReady combines the manager's loaded flag with the seconds since LastOpened. After an ad
 * closes, a reload is queued; after a failed request, a retry in 60 seconds is queued. Queued
 * actions come from listener callbacks through MarshalEventToUnity and run in Update, the same
 * pattern BannerAd uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Use this to wrap the InterstitialManager in your scene. Use your ad unit id from Google Admob.
/// </summary>
public class _InterstitialAd : MonoBehaviour, InterstitialManager.IInterstitialAdListener
{
	/// <summary>
	/// Can be set to true to not destroy this GameObject (use only once in the first activity!)
	/// </summary>
	public bool DoNotDestroy = false;

	/// <summary>
	/// public variable - hides or shows ad when ready
	/// </summary>
	public bool OpenAutomaticallyWhenReady = false;

	/// <summary>
	/// Minimum delay in seconds between interstitial appearences.
	/// </summary>
	public int MinDelayBetweenInterstitials = 60;
	public string MyInterstitialAdUnit = "ca-app-pub-3940256099942544/1033173712"; // test ad unit id from google admob
	string info = "Initializing interstitial..";

	/// <summary>
	/// Status of ad. E.g. for scene changing.
	/// </summary>
	public virtual bool IsReady { get { return InterstitialManager.IsReady && DateTime.Now.Subtract( InterstitialManager.LastOpened ).TotalSeconds > this.MinDelayBetweenInterstitials; } }

	void Awake()
	{
		var ad = UnityEngine.Object.FindObjectsOfType<_InterstitialAd>();
		// Any other instance found, enabled or not, makes this one destroy its GameObject without
		// preparing the manager.
		if( ad.Any( o => o != this ) )
			Destroy( this.gameObject );
		else
		{
			if( this.DoNotDestroy )
				DontDestroyOnLoad( this.gameObject );
			this.ReInit();
		}
	}

	void Update()
	{
		// OpenInterstitial clears the manager's ready flag at once, so this does not fire again on
		// the next frame. The next chance comes after a new load completes and
		// MinDelayBetweenInterstitials has passed since LastOpened.
		if( this.IsReady && this.OpenAutomaticallyWhenReady )
			InterstitialManager.OpenInterstitial();

		if( this.hasMarshalledEventsWaiting )
		{
			System.Action[] events;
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
		// A ready ad is opened before another load is requested.
		if( this.OpenAutomaticallyWhenReady && this.IsReady )
			InterstitialManager.OpenInterstitial();
		InterstitialManager.LoadAd();
	}

	void OnGUI()
	{
		if( GUI.Button( new Rect( 50, 100, 250, 40 ), "Open Overlay Banner Scene" ) )
		{
		}

		if( GUI.Button( new Rect( 50, 150, 250, 40 ), "Open Separate Banner Scene" ) )
			Application.LoadLevel( 2 );

		if( GUI.Button( new Rect( 50, 200, 250, 40 ), "Open Interstitial Scene" ) )
			Application.LoadLevel( 3 );

		// GUI.enabled is set only around this button and restored afterwards, so the other
		// controls stay clickable.
		GUI.enabled = this.IsReady;
		// When the ad is loaded but still inside the gap, the label shows the seconds left. For
		// example, with a 60-second gap and 42.5 seconds since LastOpened, FloorToInt(17.5) gives
		// 17.
		if( GUI.Button( new Rect( 50, 250, 150, 40 ), GUI.enabled ? "Show Interstitial" : InterstitialManager.IsReady ? "Not ready (" + Mathf.FloorToInt( this.MinDelayBetweenInterstitials - (float)DateTime.Now.Subtract( InterstitialManager.LastOpened ).TotalSeconds ) + "sec)" : "Not yet loaded.." ) )
			InterstitialManager.OpenInterstitial();
		GUI.enabled = true;

		GUI.Label( new Rect( 50, 300, Screen.width, 200 ), this.info );
	}

	public void ReInit()
	{
		InterstitialManager.Prepare( this.MyInterstitialAdUnit, this );
		InterstitialManager.LoadAd();
	}

	#region Private/Protected

	protected internal void MarshalEventToUnity( System.Action call )
	{
		lock( this.marshalledEvents )
		{
			this.marshalledEvents.Add( call );
			this.hasMarshalledEventsWaiting = true;
		}
	}

	protected IEnumerator RetryLater_Coroutine( int seconds )
	{
		Debug.Log( string.Format( "Retrying to load interstitial ad in {0} sec..", seconds ) );
		yield return new WaitForSeconds( seconds );
		if( this.enabled )
		{
			Debug.Log( "Retrying to load interstitial ad now." );
			InterstitialManager.LoadAd();
		}
	}

	#endregion


	#region IInterstitialAdListener

	protected bool hasMarshalledEventsWaiting;
	protected List<System.Action> marshalledEvents = new List<System.Action>();

	public virtual void OnAdRequestFailed( InterstitialManager.AdRequestErrorCode errorCode )
	{
		this.MarshalEventToUnity( () =>
			{
				// Both the status text and the coroutine start run here on the Unity thread, when
				// Update drains the queue.
				this.info = "Ad request failed with error " + errorCode.ToString();
				this.StartCoroutine( this.RetryLater_Coroutine( 60 ) );
			} );
	}

	public virtual void OnAdReadyToShow( bool isPersonalized )
	{
		this.info = "Interstitial ready to show (" + ( isPersonalized ? "personalized" : "non-personalized" ) + ").";
		Debug.Log( "Interstitial loaded (" + ( isPersonalized ? "personalized" : "non-personalized" ) + ")." );
		// With auto-open on, a loaded ad that is still inside the gap is logged with the seconds
		// left; Update opens it once IsReady turns true.
		if( this.OpenAutomaticallyWhenReady && !this.IsReady )
			Debug.Log( string.Format( "Next interstitial timeout is {0} seconds..", Mathf.FloorToInt( this.MinDelayBetweenInterstitials - (float)DateTime.Now.Subtract( InterstitialManager.LastOpened ).TotalSeconds ) ) );
	}

	public virtual void OnAdShowingInterstitial()
	{
		this.info = "Interstitial opening.";
	}

	public virtual void OnAdClickedLeavingApp()
	{
		this.info = "Interstitial was clicked.";
	}

	public virtual void OnAdClosedReturningToApp()
	{
		this.info = "Returned from interstitial.";
		// The reload waits for Update and is skipped if the component was disabled meanwhile;
		// OnEnable loads again when it is re-enabled.
		this.MarshalEventToUnity( () =>
			{
				if( this.enabled )
					InterstitialManager.LoadAd();
			} );
	}

	#endregion
}
