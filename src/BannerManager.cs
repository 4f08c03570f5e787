using UnityEngine;

public static class BannerManager
{
	/// <summary>
	/// Cleared by Free and reported through IsReady.
	/// </summary>
	private static bool isReady;
	private static string adUnitId;
	private static IBannerAdListener listener;

	public static bool IsReady { get { return isReady; } }

	public static void Prepare( string bannerAdUnitId, BannerSize size, BannerPlacement placement, Color backgroundColor, IBannerAdListener listener )
	{
		BannerManager.adUnitId = bannerAdUnitId;
		BannerManager.listener = listener;
		AdSdk.AdService.PrepareBanner( ( (BannerName)size ).ToString(), (int)placement );
		isReady = true;
	}

	public static bool IsBannerShowing()
	{
		return AdSdk.AdService.BannerShowing;
	}

	public static void ShowBanner()
	{
		AdSdk.AdService.ShowBanner( true );
	}

	public static void HideBanner()
	{
		AdSdk.AdService.ShowBanner( false );
	}

	/// <summary>
	/// Pauses banner auto refreshing and makes the content unavailable for future ad requests.
	/// </summary>
	public static void PauseAds()
	{
		AdSdk.AdService.PauseBanner( true );
	}

	/// <summary>
	/// Resumes from pause.
	/// </summary>
	public static void ResumeAds()
	{
		AdSdk.AdService.PauseBanner( false );
	}

	/// <summary>
	/// Loads a new ad.
	/// </summary>
	public static void LoadAd()
	{
		AdSdk.AdService.LoadBanner( adUnitId, () =>
				listener.OnAdSwitched( AdConsentManager.StoredConsent().MayShowPersonalizedAds ),
			error => listener.OnAdRequestFailed( (AdRequestErrorCode)error ) );
	}

	/// <summary>
	/// Makes all parts resolvable by GC.
	/// </summary>
	public static void Free()
	{
		// Only the ready flag is reset. IsReady stays false until the banner is prepared again.
		isReady = false;
	}


	/// <summary>
	/// InterstitialManager has an identical enum, but the two are separate types and their values
	/// must be converted by cast.
	/// </summary>
	public enum AdRequestErrorCode
	{
		InternalError = 0,
		InvalidRequestOrAdUnitId = 1,
		NetworkError = 2,
		NoFill = 3,
	}

	/// <summary>
	/// BannerAd queues any work that needs Unity's main thread, such as starting a coroutine,
	/// through MarshalEventToUnity. It does not do that work directly in these callbacks.
	/// </summary>
	public interface IBannerAdListener
	{
		void OnAdRequestFailed( AdRequestErrorCode errorCode );

		void OnAdSwitched( bool isPersonalized /* if not personalized, its just run-of-network! */ );

		/// <summary>
		/// The banner was tapped and drags up from the bottom of the content into a full screen overlay. The game should not be paused. The display will automatically return to the app when the user clicks 'Close'.
		/// </summary>
		void OnAdShowingOverlay();

		/// <summary>
		/// The native banner was clicked and started an application.
		/// </summary>
		void OnAdClickedLeavingApp();

		/// <summary>
		/// The full screen ad overlay (can occur after clicked banner) is closed. You may resume the game now.
		/// </summary>
		void OnAdClosedReturningToApp();
	}

	/// <summary>
	/// Available banner sizes from Google Admob that are accepted by this plugin initialization.
	/// </summary>
	public enum BannerSize
	{
		/// <summary>
		/// mobile banner in 320x50dp native sizes
		/// </summary>
		_320X50dp,
		/// <summary>
		/// mobile large banner in 320x100dp native sizes
		/// </summary>
		_310X100dp,
		/// <summary>
		/// IAB medium rectangle in 320x250dp native sizes
		/// </summary>
		_320X250dp,
		/// <summary>
		/// tablet banner in 468x60dp native sizes
		/// </summary>
		_468X60dp,
		/// <summary>
		/// tablet banner / leader board in 728x90dp native sizes
		/// </summary>
		_728X90dp,
		/// <summary>
		/// Automatically adjustd to the device's width in normal and portrait mode with a maximum height limit of 90dp (full width banner), synamic height. Different native sizes as above.
		/// </summary>
		FullWidth90dpMaxHeight,
	}

	/// <summary>
	/// Available banner placements that are accepted by this plugin initialization with overlay or separately below the game.
	/// </summary>
	public enum BannerPlacement
	{
		/// <summary>
		/// placement: bottom center, stays when keyboard pops up
		/// </summary>
		OverlayOnBottomCenter = (int)( Gravity.Bottom | Gravity.CenterHorizontal ), // 81
		/// <summary>
		/// placement: bottom left, stays when keyboard pops up
		/// </summary>
		OverlayOnBottomLeft = (int)( Gravity.Bottom | Gravity.Left ), // 83
		/// <summary>
		/// placement: bottom right, stays when keyboard pops up
		/// </summary>
		OverlayOnBottomRight = (int)( Gravity.Bottom | Gravity.Right ), // 85
		/// <summary>
		/// placement: top center, stays when keyboard pops up
		/// </summary>
		OverlayOnTopCenter = (int)( Gravity.Top | Gravity.CenterHorizontal ), // 49
		/// <summary>
		/// placement: top left, stays when keyboard pops up
		/// </summary>
		OverlayOnTopLeft = (int)( Gravity.Top | Gravity.Left ), // 51
		/// <summary>
		/// placement: top right, stays when keyboard pops up
		/// </summary>
		OverlayOnTopRight = (int)( Gravity.Top | Gravity.Right ), // 53
		/// <summary>
		/// separated at the bottom of the game view, shrinks the game view, bottom center, goes on top when keyboard pops up
		/// </summary>
		SeparateFromGameAtBottomCenter = -(int)( Gravity.Bottom | Gravity.CenterHorizontal ), // -81
		/// <summary>
		/// separated at the bottom of the game view, shrinks the game view, bottom left, goes on top when keyboard pops up
		/// </summary>
		SeparateFromGameAtBottomLeft = -(int)( Gravity.Bottom | Gravity.Left ), // -83
		/// <summary>
		/// separated at the bottom of the game view, shrinks the game view, bottom right, goes on top when keyboard pops up
		/// </summary>
		SeparateFromGameAtBottomRight = -(int)( Gravity.Bottom | Gravity.Right ) // -85
	}

	/// <summary>
	/// Listed in the same order as BannerSize, six entries each, so keep the two in step when
	/// adding a size.
	/// </summary>
	private enum BannerName
	{
		BANNER,
		LARGE_BANNER,
		MEDIUM_RECTANGLE,
		FULL_BANNER,
		LEADERBOARD,
		SMART_BANNER,
	}

	/// <summary>
	/// Android layout gravity and layout_gravity
	/// Constants defined in android.view.Gravity
	/// </summary>
	private enum Gravity
	{
		/// <summary>
		/// Vertical bits lie in MaskVertical (0x70) and horizontal bits in MaskHorizontal (0x07).
		/// One of each can be OR-ed together: Bottom | CenterHorizontal = 0x50 | 0x01 = 0x51 = 81,
		/// and Top | Left = 0x33 = 51.
		/// </summary>
		None = 0,
		Top = 0x30,
		Bottom = 0x50,
		Left = 0x03,
		Right = 0x05,
		CenterVertical = 0x10,
		FillVertical = 0x70,
		CenterHorizontal = 0x01,
		FillHorizontal = 0x07,
		/// <summary>
		/// Center = 0x10 | 0x01 = 0x11.
		/// </summary>
		Center = CenterVertical | CenterHorizontal,
		Fill = FillVertical | FillHorizontal,
		ClipHorizontal = 0x08,
		/// <summary>
		/// The masks equal the Fill values, so testing (g &amp; MaskVertical) == Bottom picks out
		/// the vertical part alone.
		/// </summary>
		MaskHorizontal = 0x07,
		MaskVertical = 0x70,
		MaskHorizontalRelative = MaskHorizontal | FlagRelative,
		/// <summary>
		/// The display-clip bits lie above both masks and do not disturb the placement values.
		/// </summary>
		DisplayClipHorizontal = 0x01000000,
		DisplayClipVertical = 0x10000000,
		/// <summary>
		/// Start and End add FlagRelative, so they follow the layout direction instead of fixed
		/// left and right.
		/// </summary>
		Start = Left | FlagRelative,
		End = Right | FlagRelative,
		FlagAxisSpecified = 0x0001,
		FlagAxisPullBefore = 0x0002,
		FlagAxisPullAfter = 0x0004,
		FlagAxisClip = 0x0008,
		FlagRelative = 0x00800000,
		/// <summary>
		/// These two are shift amounts, not flags. The axis flags apply shifted by 0 for horizontal
		/// and by 4 for vertical.
		/// </summary>
		FlagAxisXShift = 0,
		FlagAxisYShift = 4,
	}
}
