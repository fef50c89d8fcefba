using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static Start;

// The backend load, events, analytics and ads, played through the start with rows written here.
public class BackendTests {
	/// <summary>
	/// Single quotes keep the JSON readable in C# strings, and Replace turns every one of them into
	/// a double quote, so no value written here may hold an apostrophe. An empty config gives
	/// "Config": [], a class with no rows.
	/// </summary>
	static string Data(string config, params string[] ads) {
		return ("{'Config': [" + config + "], 'Ad': [" + string.Join(",", ads) + "]}").Replace('\'', '"');
	}

	static string Config(bool adsEnabled = true, bool trackEvents = true, bool trackAds = true) {
		// The publisher id pub-42 is what the start-up test expects HeyzapAds.start to print.
		return "{'adsEnabled': " + (adsEnabled ? "true" : "false") + ", 'trackEvents': " + (trackEvents ? "true" : "false")
			+ ", 'trackAds': " + (trackAds ? "true" : "false") + ", 'heyzapPublisherId': 'pub-42'}";
	}

	static string Ad(string provider, string adType, string ev, string id = "", int frecuency = 1, bool enabled = true, bool tracked = true) {
		// The keys, including the spelling frecuency, are the row fields the game is expected to
		// read. Views always start at 0, so the saved views count only what these runs add.
		return "{'ID': '" + id + "', 'provider': '" + provider + "', 'adType': '" + adType + "', 'event': '" + ev + "', 'frecuency': " + frecuency
			+ ", 'views': 0, 'enabled': " + (enabled ? "true" : "false") + ", 'shouldBeTracked': " + (tracked ? "true" : "false") + "}";
	}

	[Fact]
	public void TheBackendLoadsHeyzapStartsAndLoadAppFiresOnce() {
		// The counts of 1 check that start-up and load_app fire once and do not fire again on the
		// three later frames.
		string output = Play(Folder(Data(Config(), Ad("heyzap", "interstitial", "load_app"))), "wait HZInterstitialAd.show", "", "", "");
		foreach (string line in new[] { "ParseAnalytics: app opened", "Parse: 1 Config rows found", "Parse: 1 Ad rows found",
				"HeyzapAds.start(pub-42, 0)", "HZVideoAd.fetch(default)", "HZIncentivizedAd.fetch(default)" })
			Assert.Equal(1, Count(output, line));
		Assert.Equal(1, Count(output, "HZInterstitialAd.show(default)"));
	}

	[Fact]
	public void WithAdsDisabledNoAdsLoadButEventsAreTracked() {
		string output = Play(Folder(Data(Config(adsEnabled: false), Ad("heyzap", "interstitial", "en_more_g"))),
			"wait Config rows found", Repeat("", 30), MoreGames);
		// The event carries foo=bar even though the row gives no dimensions.
		Assert.Contains("ParseAnalytics: event en_more_g foo=bar\n", output);
		Assert.DoesNotContain("Ad rows", output);
		Assert.DoesNotContain("HZ", output);
	}

	[Fact]
	public void WithoutAConfigRowTheGameRunsWithoutEvents() {
		string output = Play(Folder(Data("", Ad("heyzap", "interstitial", "load_app"))), "wait Config rows found", MoreGames, PlayButton, "show");
		Assert.Contains("Parse: 0 Config rows found\n", output);
		// The dress-up screen still opens: its background is the first sprite shown.
		Assert.Equal("ingame/bg 0 0", Screens(output)[0][0]);
		Assert.DoesNotContain("ParseAnalytics: event", output);
		Assert.DoesNotContain("HZ", output);
	}

	[Fact]
	public void ScreenChangesMoreGamesAndQuittingRaiseTheirEvents() {
		string[] events = { "load_app", "en_main_p", "ex_main_p", "en_in_game_p", "ex_in_game_p", "en_more_g", "ex_app" };
		// Each event gets a banner row whose ID is the event's own name, so each loadAd argument
		// names the event that fired it.
		string output = Play(Folder(Data(Config(trackAds: false), events.Select(e => Ad("leadbolt", "banner", e, e)).ToArray())),
			"wait loadAd(load_app)", PlayButton, "escape", MoreGames);
		Assert.Equal(new[] { "load_app", "ex_main_p", "en_in_game_p", "ex_in_game_p", "en_main_p", "en_more_g", "ex_app" },
			output.Split('\n').Where(l => l.StartsWith("java: com.unity.wrapper.LeadBoltUnity.loadAd(")).Select(l => l.Substring(45).TrimEnd(')')));
		// Of all these events, only en_more_g reaches analytics.
		Assert.Equal(new[] { "ParseAnalytics: event en_more_g foo=bar" }, output.Split('\n').Where(l => l.StartsWith("ParseAnalytics: event")));
		// With trackAds off, no views are saved.
		Assert.DoesNotContain("Parse: saved", output);
	}

	[Fact]
	public void AdsShowAtTheirFrequencyAndTrackedViewsAreSaved() {
		// z0 has frequency 0, a1 frequency 2, b1 is untracked and the interstitial is disabled.
		string dir = Folder(Data(Config(), Ad("leadbolt", "banner", "en_more_g", "z0", frecuency: 0), Ad("leadbolt", "audio", "en_more_g", "a1", frecuency: 2), Ad("leadbolt", "banner", "en_more_g", "b1", tracked: false),
			Ad("heyzap", "video", "en_more_g"), Ad("heyzap", "incentivized", "en_more_g"), Ad("heyzap", "interstitial", "en_more_g", enabled: false)));
		string output = Play(dir, "wait Ad rows found", Repeat("", 30), Repeat(MoreGames, 5));
		// Five presses of MoreGames at frequency 2 give three audio ads.
		Assert.Equal(3, Count(output, "java: com.unity.wrapper.LeadBoltUnity.loadAudioAd(a1)"));
		Assert.Equal(5, Count(output, "java: com.unity.wrapper.LeadBoltUnity.loadAd(b1)"));
		Assert.Equal(5, Count(output, "HZVideoAd.show(default)"));
		Assert.Equal(6, Count(output, "HZVideoAd.fetch(default)"));
		Assert.Equal(5, Count(output, "HZIncentivizedAd.show(default)"));
		Assert.DoesNotContain("HZInterstitialAd", output);
		Assert.DoesNotContain("loadAd(z0)", output);
		// The second run reads the views saved by the first, so MoreGames is pressed six times in
		// all.
		Play(dir, "wait Ad rows found", Repeat("", 30), MoreGames);
		JsonArray ads = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "parse-data.json")))["Ad"].AsArray();
		// The video and incentivized rows end at 6 and a1 at 4. z0, the untracked b1 and the
		// disabled interstitial stay at 0.
		Assert.Equal(new[] { 0, 4, 0, 6, 6, 0 }, ads.Select(ad => (int)ad["views"]));
	}
}
