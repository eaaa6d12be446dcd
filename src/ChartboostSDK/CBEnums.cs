using UnityEngine;

namespace ChartboostSDK {
	/**
	 * The error code received in DidFailToLoadInterstitial & DidFailToLoadMoreApps & DidFailToRecordClick.
	 */
	public enum CBImpressionError
	{
		/**
		 * 	 Indicates internal sdk failure.
		 */
		Internal = 0,
		/**
		 * 	 Indicates no connectivity.
		 */
		InternetUnavailable = 1,
		/**
		 * 	Indicates that , The SDK has exceeded the maximum number of concurrent requests. Per location
		 */
		TooManyConnections = 2,
		/**
		 * 	Indicates that device orientation is incorrect.
		 */
		WrongOrientation = 3,
		/**
		 * Indicates that is user is in the first session and the Interstitials are disabled
		 */
		FirstSessionInterstitialsDisabled = 4,
		/**
		 * Indicates that there is general network error
		 */
		NetworkFailure = 5,
		/**
		 * Indicates that No ad was found based on given parameters.
		 */
		NoAdFound = 6,
		/**
		 * Indicates that an impression is already visible.
		 */
		ImpressionAlreadyVisible = 8,
		/**
		 * Indicates that the host app activity is invalid.
		 */
		NoHostActivity = 9,
		/**
		 * Indicates that user tapped close.
		 */
		UserCancellation = 10,
		/**
		 * Indicates invalid location (unused).
		 */
		InvalidLocation = 11,
		/**
		 * Indicates that the video file associated with the impression is unavailable.
		 */
		VideoUnAvailable = 12,
		/**
		 * Indicates that the id associated with the video impression is missing.
		 */
		VideoIdMissing = 13,
		/**
		 * General video error.
		 */
		ErrorPlayingVideo = 14,
		/**
		 * Indicates that response to impression is invalid.
		 */
		InvalidResponse = 15,
		/**
		 * Indicates that the assets for the impression are unavailable.
		 */
		AssetsDownloadFailure = 16,
		/**
		 * Indicates Cocoa error while adding.
		 */
		ErrorCreatingView = 17,
		/**
		 * Indicates Cocoa error while displaying.
		 */
		ErrorDisplayingView = 18
    };

	/// <summary>
	/// No explicit values, so Ignore is 0, RespectButtons 1 and Respect 2. Reordering the members
	/// changes them.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	};
	
	/// <summary>
	/// Numbering starts at 1, so the rest run 2 to 5. default(CBLevelType) is 0, which matches no
	/// member.
	/// </summary>
	public enum CBLevelType {
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL
	}
	
}
