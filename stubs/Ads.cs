// Stand-ins for the AdColony, Unity Ads and Chartboost SDKs, not their code: no network;
// each prints one line when it shows something, and reports to the game as the SDK would.
using System;
using System.Collections.Generic;

public static class AdColony {
	public delegate void V4VCResultDelegate (bool success, string name, int amount);
	public static V4VCResultDelegate OnV4VCResult;
	internal static readonly HashSet<string> zones = new HashSet<string> ();

	public static void Configure (string version, string appId, params string[] zoneIds) {
		foreach (string zone in zoneIds) if (!string.IsNullOrEmpty (zone)) zones.Add (zone);
	}

	public static bool IsVideoAvailable (string zoneId) { return zoneId != null && zones.Contains (zoneId); }

	public static bool IsV4VCAvailable (string zoneId) { return IsVideoAvailable (zoneId); }

	public static void ShowVideoAd (string zoneId) { Console.WriteLine ("AdColony: video " + zoneId); }

	public static void OfferV4VC (bool showPopup, string zoneId) {
		Console.WriteLine ("AdColony: rewarded video " + zoneId);
		// Always reports a success with one "coins" right after showing here, whereas the AdColony
		// SDK reports the result once the video ends, possibly as a failure.
		OnV4VCResult?.Invoke (true, "coins", 1);
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		/// <summary>
		/// Any non-empty placement counts as ready here, while Unity Ads reports ready only once an
		/// ad has loaded for it.
		/// </summary>
		public static bool IsReady (string placementId) { return !string.IsNullOrEmpty (placementId); }

		public static void Show (string placementId, ShowOptions options = null) {
			Console.WriteLine ("Unity Ads: video " + placementId);
			options?.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation ("Default"), MainMenu = new CBLocation ("MainMenu");
		readonly string name;
		CBLocation (string name) { this.name = name; }
		public override string ToString () { return name; }
	}

	public enum CBImpressionError { Internal, NoAdFound }

	public static class Chartboost {
		public static event Action<CBLocation> didCloseInterstitial, didDisplayInterstitial, didClickInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		internal static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation> ();

		public static void showInterstitial (CBLocation location) {
			Console.WriteLine ("Chartboost: interstitial " + location);
			didDisplayInterstitial?.Invoke (location);
			didCloseInterstitial?.Invoke (location);
		}

		public static void cacheRewardedVideo (CBLocation location) { rewardedVideos.Add (location); }

		public static bool hasRewardedVideo (CBLocation location) { return rewardedVideos.Contains (location); }

		public static void showRewardedVideo (CBLocation location) {
			if (rewardedVideos.Remove (location)) {
				Console.WriteLine ("Chartboost: rewarded video " + location);
				didCompleteRewardedVideo?.Invoke (location, 1);
			}
		}

		/// <summary>
		/// Does nothing here; Chartboost would fetch the More Apps page for later showing.
		/// </summary>
		public static void cacheMoreApps (CBLocation location) { }

		public static void showMoreApps (CBLocation location) { Console.WriteLine ("Chartboost: more apps " + location); }
	}
}
