/*
 * Requests and shows ads through the static instance: Awake takes the shared rewarded-video
 * object, and Start subscribes to its reward and close events. Start then requests a video and an
 * interstitial, and loads a bottom banner unless Purchaser.adsRemoved is "Yes". A reward calls
 * OnContinue on the live GameStateManager, and each close requests the next video.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour {
	public static AdmobManager instance;
	public string bannerId, interstitialId, rewardBasedVideoId;
	public RewardBasedVideoAd rewardBasedVideo;
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private AdRequest request = new AdRequest.Builder ().Build ();

	void Awake () {
		instance = this;
		rewardBasedVideo = RewardBasedVideoAd.Instance;
	}

	void Start () {
		rewardBasedVideo.OnAdRewarded += OnVideoRewarded;
		rewardBasedVideo.OnAdClosed += OnVideoClosed;
		RequestRewardBasedVideo ();
		RequestInterstitial ();
		if (Purchaser.adsRemoved != "Yes") {
			bannerView = new BannerView (bannerId, AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd (request);
		}
	}

	/// <summary>
	/// The video object is a shared static one, so the handlers must come off here, or each rebuilt
	/// scene would add another handler.
	/// </summary>
	void OnDestroy () {
		rewardBasedVideo.OnAdRewarded -= OnVideoRewarded;
		rewardBasedVideo.OnAdClosed -= OnVideoClosed;
	}

	void RequestInterstitial () {
		interstitial = new InterstitialAd (interstitialId);
		interstitial.LoadAd (request);
	}

	void RequestRewardBasedVideo () {
		rewardBasedVideo.LoadAd (request, rewardBasedVideoId);
	}

	public void ShowInterstitial () {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			RequestInterstitial ();
		}
	}

	public void ShowRewardBasedVideo () {
		rewardBasedVideo.Show ();
	}

	public void HideBanner () {
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	void OnVideoRewarded (object sender, Reward args) {
		FindObjectOfType<GameStateManager> ().OnContinue ();
	}

	void OnVideoClosed (object sender, EventArgs args) {
		RequestRewardBasedVideo ();
	}
}
