/*
 * Loads the remote Config and Ad rows from Parse, starts the Heyzap SDK, and shows ads when game
 * events arrive. Start runs once per process: it registers this object with Events, tracks the app
 * open, then chains queries. The Config row goes first and is handed to Events.Setup; then, if ads
 * are enabled, every Ad row is fetched. The Parse callbacks only fill the static list and set
 * flags, and Update reads parseFinished to fire the load event once. Events.Trigger calls
 * HandleEvent, which picks ads by event name and routes them to the Leadbolt or Heyzap helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using Parse;

[System.Serializable]
public class AdManager : MonoBehaviour, IEventHandler {
	public bool enable;
	
	static protected bool loaded = false;
	static protected bool parseFinished = false;
	static protected bool loadEventFired = false;

	static protected AndroidJavaObject leadboltAdController;

	static protected List<Ad> ads = new List<Ad>();
	
	/// <summary>
	/// Runs even when enable is false, so the Leadbolt wrapper is built from the current Android
	/// activity in every case.
	/// </summary>
	public void Awake() {
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
   		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    	leadboltAdController = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", activity);
	}

	public void Start() {
		if (!enable)
			return;
		// loaded is static, so a second AdManager, as in a reloaded scene, skips setup.
		if (loaded)
			return;

		Events.Initialize(this);

		InitParse();

		// The new value sits only in Prefs' cache until OnApplicationQuit calls Prefs.Flush.
		if (Prefs.Get("e_first_run", true)) {
			Prefs.Set ("e_first_run", false);
		}

		AdManager.loaded = true;
	}

	public void InitParse() {
		ParseAnalytics.TrackAppOpenedAsync();

		ParseQuery<Config> query = new ParseQuery<Config>();
		query.FirstAsync().ContinueWith (t => FetchConfigCallback(t));
	}

	public void FetchConfigCallback(Task<Config> t) {
		Config config = t.Result;

		Events.Setup(config);

		if (config.adsEnabled) {
			ParseQuery<Ad> query = new ParseQuery<Ad>();
			query.FindAsync ().ContinueWith (z => FetchAdsCallback(z));

			HeyzapAds.start(config.heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);

			HZVideoAd.fetch("default");
			HZIncentivizedAd.fetch("default");
		} else {
			// With ads off, no Ad query runs, so setup ends here; otherwise FetchAdsCallback sets
			// the flag.
			parseFinished = true;
		}
	}

	/// <summary>
	/// Appends without clearing, so a second call would duplicate every ad. Runs off the main
	/// thread, so it holds the list's lock while HandleEvent may be going over it.
	/// </summary>
	public void FetchAdsCallback(Task<IEnumerable<Ad>> z) {
		lock (ads) {
			foreach (Ad ad in z.Result) {
				ads.Add (ad);
			}
		}

		AdManager.loaded = true;
		AdManager.parseFinished = true;
	}

	public void OnApplicationQuit() {
		Events.Trigger(EvType.ExitApplicaction);
		
		Prefs.Flush();
	}

	public void Update() {
		if (AdManager.parseFinished) {
			if (!AdManager.loadEventFired) {
				Events.Trigger(EvType.LoadApplicaction);
				AdManager.loadEventFired = true;
			}
		}
	}

	/// <summary>
	/// Returns until loaded is set. Each ad with this event name counts one more attempt after the
	/// show check, so shouldShow sees the count from before this event.
	/// </summary>
	public void HandleEvent (string eventName) {
		if (!loaded)
			return;

		lock (ads) {
			foreach (Ad ad in ads) {
				if (ad.eventName == eventName) {
					if (ad.shouldShow) {
						if (ad.provider == "leadbolt") {
							AdManager.LeadboltAd(ad);
						}
						if (ad.provider == "heyzap") {
							AdManager.HeyzapAd(ad);
						}
						if (Events.config.trackAds && ad.shouldBeTracked)
							ad.trackView();
					}

					ad.attempts++;
				}
			}
		}
	}

	static public void LeadboltAd(Ad ad) {
		if (ad.adType == "banner") {
			leadboltAdController.Call("loadAd", ad.ID);
		}
		if (ad.adType == "audio") {
			leadboltAdController.Call("loadAudioAd", ad.ID);
		}
	}

	static public void HeyzapAd(Ad ad) {
		if (ad.adType == "interstitial") {
			HZInterstitialAd.show ("default");
		}

		// Shown only when one is preloaded; the fetch after the show readies the next one for a
		// later event.
		if (ad.adType == "incentivized") {
			if (HZIncentivizedAd.isAvailable("default")) {
				HZIncentivizedAd.show ("default");
				HZIncentivizedAd.fetch("default");
			}
		}
		if (ad.adType == "video") {
			if (HZVideoAd.isAvailable("default")) {
				HZVideoAd.show ("default");
				HZVideoAd.fetch("default");
			}
		}
	}
}
