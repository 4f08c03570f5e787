/// <summary>
/// Holds a snapshot of the ad SDK's consent flags and turns it into two decisions: whether
/// personalized ads may be shown, and whether the app must still ask for consent.
/// AdConsentManager.Prepare asks AdSdk.AdService to request consent. When that finishes, it builds
/// an AdConsentInfo from the service's current flags and the provider list parsed by
/// AdProviderInfo.Parse, and hands it to the caller's callback. StoredConsent reads the same flags
/// without providers; the banner and interstitial managers use it after each load. SetNewAdConsent
/// writes the user's choice back to the service.
/// </summary>
public class AdConsentInfo
{
	public bool HasConsented;
	public bool HasAcceptedPersonalizedAds;
	public bool IsUnderAgeOfConsent;

	public readonly bool UserLocationRequiresConsent;

	public readonly AdProviderInfo[] AdProvidersForUsersLocation;

	public AdConsentInfo( bool hasConsented, bool hasAcceptedPersonalizedAds, bool isUnderAgeOfConsent, bool userLocationRequiresConsent, params AdProviderInfo[] adProvidersInfo )
	{
		this.HasConsented = hasConsented;
		this.HasAcceptedPersonalizedAds = hasAcceptedPersonalizedAds;
		this.IsUnderAgeOfConsent = isUnderAgeOfConsent;
		this.UserLocationRequiresConsent = userLocationRequiresConsent;
		this.AdProvidersForUsersLocation = adProvidersInfo;
	}

	/// <summary>
	/// Placeholder with no consent, no providers and a location that requires consent, so
	/// MayShowPersonalizedAds is false and IsConsentNecessary(false) is true.
	/// </summary>
	public static readonly AdConsentInfo Dummy = new AdConsentInfo( false, false, false, true, new AdProviderInfo[0] );

	// shortcuts for easier use
	public bool MayShowPersonalizedAds { get { return this.HasConsented ? this.HasAcceptedPersonalizedAds && !this.IsUnderAgeOfConsent : !this.UserLocationRequiresConsent; } }

	public bool IsConsentNecessary( bool requireConsentEvenIfNotRequiredForUserLocation )
	{
		// Example: a user outside the consent region who has not consented gives false when the
		// argument is false and true when it is true. A user flagged as under age gives false
		// either way.
		return ( requireConsentEvenIfNotRequiredForUserLocation || this.UserLocationRequiresConsent ) && !this.HasConsented && !this.IsUnderAgeOfConsent;
	}
}

public static class AdConsentManager
{
	public static void Prepare( string forAdmobPublisherOrAdUnitIds, System.Action<AdConsentInfo> callback, DebugLocation debugLocation )
	{
		// The first argument asks the service to simulate a consent-requiring user only for that
		// one debug location.
		AdSdk.AdService.RequestConsent( debugLocation == DebugLocation.SimulateRequiringConsentEeaUser, () =>
			callback( StoredConsent( AdProviderInfo.Parse( AdSdk.AdService.Providers ) ) ) );
	}

	/// <summary>
	/// The consent that the ad SDK holds now, as the banner and interstitial callbacks report it.
	/// </summary>
	internal static AdConsentInfo StoredConsent( params AdProviderInfo[] adProvidersInfo )
	{
		return new AdConsentInfo( AdSdk.AdService.HasConsented, AdSdk.AdService.PersonalizedConsent, AdSdk.AdService.UnderAgeOfConsent, AdSdk.AdService.LocationRequiresConsent, adProvidersInfo );
	}

	public static void SetNewAdConsent( string forAdmobPublisherOrAdUnitIds, bool userHasAgreedToPersonalizedAds, bool userIsKnownToBeUnderAgeOfConsent )
	{
		AdSdk.AdService.SetConsent( userHasAgreedToPersonalizedAds, userIsKnownToBeUnderAgeOfConsent );
	}
}
