// A plain stand-in for the Google Mobile Ads plugin: an ad is ready 1 s after its request.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api;

public enum AdPosition { Bottom }
public class AdSize { public static AdSize Banner = new (); }
public class AdRequest { public class Builder { public AdRequest Build () => new (); } }
public class Reward : EventArgs { }

public class InterstitialAd {
	float? readyAt;
	public InterstitialAd (string adUnitId = null) { }
	public bool IsLoaded () => Time.time >= readyAt;

	public void LoadAd (AdRequest request) {
		readyAt = Time.time + 1;
		Debug.Log ("Ads: " + GetType ().Name + " requested");
	}

	public bool Show () {
		if (!IsLoaded ()) return false;
		readyAt = null;
		Debug.Log ("Ads: " + GetType ().Name + " shown");
		return true;
	}
}

public class RewardBasedVideoAd : InterstitialAd {
	public static RewardBasedVideoAd Instance { get; } = new ();
	public event EventHandler<Reward> OnAdRewarded;
	public event EventHandler<EventArgs> OnAdClosed;
	public void LoadAd (AdRequest request, string adUnitId) => LoadAd (request);

	/// <summary>
	/// Raises the reward and close events at once inside Show, whereas the real plugin raises them
	/// later, after the user watches and closes the video.
	/// </summary>
	public new void Show () {
		if (!base.Show ()) return;
		OnAdRewarded?.Invoke (this, new Reward ());
		OnAdClosed?.Invoke (this, EventArgs.Empty);
	}
}

public class BannerView {
	public BannerView (string adUnitId, AdSize adSize, AdPosition position) { }
	public void LoadAd (AdRequest request) => Debug.Log ("Ads: banner shown");
	public void Hide () => Debug.Log ("Ads: banner hidden");
}
