/*
 * Contract for the Supersonic ad agent, covering the app lifecycle, user age and gender, and
 * rewarded video, interstitial and offerwall ads. Each ad kind is set up with an app key and user
 * id before it is shown.
 */
using UnityEngine;

public interface SupersonicIAgent {

	void start ();
	void onResume();
	void onPause();
	void setAge (int age);
	void setGender (string gender);
	void initRewardedVideo(string appKey, string userId);
	void showRewardedVideo();
	bool isRewardedVideoAvailable();
	/// <summary>
	/// This overload names a placement, and getPlacementInfo looks up a placement by name.
	/// </summary>
	void showRewardedVideo( string placementName );
	SupersonicPlacement getPlacementInfo( string name );
	void initInterstitial(string appKey, string userId);
	void showInterstitial ();
	bool isInterstitialAdAvailalbe ();
	void initOfferwall(string appKey, string userId);
	void showOfferwall ();
	bool isOfferwallAvailable ();
	void getOfferwallCredits ();
	
}
