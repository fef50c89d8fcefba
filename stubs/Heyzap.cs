// Stand-in for the Heyzap ad network's Unity SDK, written from this game's calls: no ad is shown here,
// each call prints, and a video or incentivized ad is available only once fetched, until it is shown.
using System;
using System.Collections.Generic;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisher_id, int options) {
		Console.WriteLine("HeyzapAds.start(" + publisher_id + ", " + options + ")");
	}
}

public static class HZInterstitialAd {
	public static void show(string tag) {
		Console.WriteLine("HZInterstitialAd.show(" + tag + ")");
	}
}

public static class HZVideoAd {
	static readonly HZFetchedAds ads = new HZFetchedAds("HZVideoAd");

	public static void fetch(string tag) { ads.Fetch(tag); }
	public static bool isAvailable(string tag) { return ads.IsAvailable(tag); }
	public static void show(string tag) { ads.Show(tag); }
}

public static class HZIncentivizedAd {
	static readonly HZFetchedAds ads = new HZFetchedAds("HZIncentivizedAd");

	public static void fetch(string tag) { ads.Fetch(tag); }
	public static bool isAvailable(string tag) { return ads.IsAvailable(tag); }
	public static void show(string tag) { ads.Show(tag); }
}

// The tags of one kind of ad that are fetched and not yet shown.
class HZFetchedAds {
	readonly string kind;
	readonly HashSet<string> fetched = new HashSet<string>();

	public HZFetchedAds(string kind) {
		this.kind = kind;
	}

	public void Fetch(string tag) {
		lock (fetched)
			fetched.Add(tag);
		Console.WriteLine(kind + ".fetch(" + tag + ")");
	}

	public bool IsAvailable(string tag) {
		lock (fetched)
			return fetched.Contains(tag);
	}

	public void Show(string tag) {
		bool shown;
		lock (fetched)
			shown = fetched.Remove(tag);
		Console.WriteLine(kind + ".show(" + tag + ")" + (shown ? "" : ": none fetched"));
	}
}
