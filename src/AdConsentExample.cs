/*
 * Runs an ad-consent flow on Unity's immediate-mode GUI. Awake asks AdConsentManager for consent
 * info, and the callback either raises a yes/no consent screen or starts a countdown. OnGUI reads
 * the shared flags shouldDisplayConsentScreen and startTheGame on every frame. The answer buttons
 * send the choice through SetNewAdConsent and mirror it into the local info copy, so the screen
 * stays consistent without another fetch. The "change my consent" button loops from the countdown
 * back to the consent screen.
 */
using UnityEngine;
using System.Linq;

public class AdConsentExample : MonoBehaviour
{
	public  string AdmobPublisherIds = "pub-XXXXXXXXXXXXXXXX";
	/// <summary>
	/// Passed to Prepare, and also read back only to pick the build-description text shown in the
	/// summary.
	/// </summary>
	public  DebugLocation DebugLocation = DebugLocation.SimulateRequiringConsentEeaUser;

	private string displayText = "Retrieving ad consent information..";
	/// <summary>
	/// Stays null until OnAdConsentInfoReady runs, which is why OnGUI checks it before drawing the
	/// consent block.
	/// </summary>
	private AdConsentInfo info;
	private bool shouldDisplayConsentScreen;
	private bool startTheGame;
	/// <summary>
	/// Zero means the countdown is not armed yet; OnGUI arms it on the first frame after
	/// startTheGame is set.
	/// </summary>
	private float startAt;
	private bool isDebugBuild;

	void Awake ()
	{
		isDebugBuild = Debug.isDebugBuild;
		// If any other instance is found, this one destroys its game object instead of preparing
		// consent; otherwise Prepare is called with OnAdConsentInfoReady as the callback.
		if(FindObjectsOfType(typeof(AdConsentExample)).Any(o => o != this))
		{
			Destroy(gameObject);
		}
		else
		{
			AdConsentManager.Prepare(AdmobPublisherIds, OnAdConsentInfoReady, DebugLocation);
		}
	}

	void OnAdConsentInfoReady (AdConsentInfo info)
	{
		this.info = info;
		#region display gui text
		// Example: not consented and no personalized ads gives "You have not yet consented." then
		// "You did not opt for personalized ads yet."; consented without personalized ads gives
		// "You selected non-personalized ads." instead.
		displayText = string.Format (
			"Current ad consent information: \n- {0}\n- {1}\n- {2}\n- {3}\n  {4}\n\nThe ads we will display will be {5}.",
			!info.HasConsented 
			? "You have not yet consented." 
			: "You consented before.",
			!info.HasAcceptedPersonalizedAds 
			? (!info.HasConsented ? "You did not opt for personalized ads yet." : "You selected non-personalized ads.") 
			: "You selected personalized ads.",
			!info.IsUnderAgeOfConsent ? "We assume you are old enough to consent." : "By our information you are under age and hence we must ignore your consent.",
			!info.UserLocationRequiresConsent
			? "You are based in a country without regulation of your privacy and use of your personal data does not require consent."
			: "You need to give your consent for use of any personal data.",

			!isDebugBuild ? "This is a production build (uses your real location as determined by Admob)."
				: (DebugLocation == DebugLocation.None ? "This development build uses your real location (you can simulate others by changing the setting in the scene component)."
			: "This development build simulates " + (DebugLocation == DebugLocation.SimulateRequiringConsentEeaUser ? "an EEA user (requiring consent)" : "a Non-EEA user (no consent required)") + " (change in the scene component)."),

			info.MayShowPersonalizedAds ? "personalized" : "non-personalized"
		);
		#endregion
		// if consent dialogs should be shown, do not launch the game.
		if(info.IsConsentNecessary(false))
		{
			// startTheGame stays false here, so no countdown is shown until a button is pressed.
			shouldDisplayConsentScreen = true;
		}
		else
		{
			startTheGame = true;
		}
	}

	void OnGUI ()
	{
		// The area leaves a 20 px margin on each side and must be closed by the
		// EndVertical/EndArea pair at the end of the method.
		GUILayout.BeginArea (new Rect (20, 20, Screen.width-40, Screen.height-40));
		GUILayout.BeginVertical ();
		GUI.color = Color.white;
		GUILayout.Label (displayText);
		// if we are waiting on the consent dialog, display buttons for the player to answer
		if(info!=null && shouldDisplayConsentScreen)
		{
			// GUI.color and GUI.backgroundColor are global and carry over to later controls, so
			// they are reset before each button and label.
			GUI.color = Color.yellow;
			GUILayout.Label ("\nCan we use your data to tailor ads for you?\nWe care about your privacy and data security. We keep this game free by showing ads. \nYou can change your preferences at any time in the options.");
			GUILayout.BeginHorizontal ();
			GUI.color = Color.white;
			GUI.backgroundColor = Color.green;
			if(GUILayout.Button ("Yes, show me relevant ads only", GUILayout.MaxWidth(200), GUILayout.MinHeight(40)))
			{
				// The manager is told the choice first, then the local copy is updated to match
				// it.
				AdConsentManager.SetNewAdConsent(AdmobPublisherIds, true, false);
				// update our local copy of info
				info.HasConsented = true;
				info.HasAcceptedPersonalizedAds = true;
				// update info text
				displayText = "Thank you for answering. You will see personalized ads.";
				// Swapping these flags makes the next OnGUI pass show the countdown instead of the
				// consent buttons.
				shouldDisplayConsentScreen = false;
				startTheGame = true;
			}
			GUI.color = Color.white;
			GUI.backgroundColor = Color.red;
			if(GUILayout.Button ("No, show me generic ads", GUILayout.MaxWidth(200), GUILayout.MinHeight(40)))
			{
				AdConsentManager.SetNewAdConsent(AdmobPublisherIds, false, false);
				// update our local copy of info
				info.HasConsented = true;
				info.HasAcceptedPersonalizedAds = false;
				// update info text
				displayText = "Thank you for answering. We will only display non-personalized ads.";
				shouldDisplayConsentScreen = false;
				startTheGame = true;
			}
			GUILayout.EndHorizontal ();
			GUI.color = Color.grey;
			GUI.backgroundColor = Color.black;
			GUILayout.Label ("\n\nOur ad providers collect data and store a unique identifier on your device to show you personalized ads. \nClick the following links to learn more about what the provider does.");
			// At most five provider buttons are drawn; with 8 providers, the notice appears and
			// indices 0 to 4 are shown.
			if (info.AdProvidersForUsersLocation.Length > 0) 
			{
				if (info.AdProvidersForUsersLocation.Length > 5)
				{
					GUILayout.Label ("There is a total of " + info.AdProvidersForUsersLocation.Length + " ad provider companies linked to the publisher(s). We will display the first 5 here. It is recommended to post these to an external web page to show in full, or to render a scrollable list of links.");
				}
				for ( int index = 0; index < Mathf.Min(info.AdProvidersForUsersLocation.Length,5); index += 1) 
				{
					AdProviderInfo provider = info.AdProvidersForUsersLocation [index];
					if (GUILayout.Button (string.Format ("View {0}'s privacy policy", provider.Name), GUILayout.MaxWidth (405), GUILayout.MinHeight (40))) 
					{
					}
				}
			} 
			else if (!info.UserLocationRequiresConsent)
			{
				// Reached when the provider list is empty and the location needs no consent.
				GUILayout.Label ("Your location does not require consent, and ad providers cannot be determined. You are about to give a general consent here.");
			} 
			else
			{
				GUILayout.Label ("No ad technology providers are currently known for this publisher id.");
			}
		}
		// Colours are reset after the consent block, so the countdown looks the same whichever
		// branches ran before it.
		GUI.color = Color.white;
		GUI.backgroundColor = Color.black;
		// indicate that the game is about to start
		if (startTheGame)
		{
			if(startAt == 0)
			{
				// Example: armed at 3.5 s since level load, startAt becomes 23.5 and the label
				// counts down from 20.
				startAt = Time.timeSinceLevelLoad + 20;
			}
			float timeToStart = startAt-Time.timeSinceLevelLoad;
			GUILayout.Label ("\n\nThe game will start in "+Mathf.RoundToInt(timeToStart)+" seconds..");
			// The change button is only offered once an answer exists; resetting startAt to 0
			// re-arms a full 20 s countdown later.
			if (info.HasConsented)
			{
				if(GUILayout.Button ("I want to change my consent..", GUILayout.MaxWidth(405), GUILayout.MinHeight(40)))
				{
					startTheGame=false;
					startAt=0;
					shouldDisplayConsentScreen=true;
				}
			}
		}
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
	}
}
