using System;
using System.Collections.Generic;
using System.IO;
using Boo.Lang;
using UnityEngine;
using Xunit;

// The rules the jobs rest on where no job test fails for them, run in this process.
public class RuleTests {
	/// <summary>
	/// Records each event name it receives, in order, in place of the ads.
	/// </summary>
	class Handler : IEventHandler {
		public readonly List<string> events = new List<string>();
		public void HandleEvent(string eventName) { events.Add(eventName); }
	}

	/// <summary>
	/// Console.Out is restored in finally, so an action that throws cannot leave later tests
	/// writing into this writer. Trim drops the trailing newline.
	/// </summary>
	static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString().Trim();
	}

	[Fact]
	public void PrefsAreCachedUntilFlushStoreBoolsAsOneOrZeroAndClearWipesAll() {
		// PlayerPrefs.txt stays in the working folder between tests, so each test starts by wiping
		// it.
		Prefs.Clear();
		PlayerPrefs.SetInt("seen", 1);
		Prefs.Set("coins", 5);
		Prefs.Set("sound", true);
		Prefs.Set("music", false);
		// Set only caches the value, so coins is absent from PlayerPrefs until Flush, while Get
		// still reads it.
		Assert.False(PlayerPrefs.HasKey("coins"));
		Assert.Equal(5, Prefs.Get("coins", 0));
		Assert.True(Prefs.Get("seen", false));
		Prefs.Flush();
		// The bools are flushed as 1 and 0, and music's stored 0 wins over the default 7.
		Assert.Equal(new[] { 5, 1, 0 }, new[] { PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music", 7) });
		Prefs.Clear();
		Assert.False(PlayerPrefs.HasKey("seen"));
		Assert.Equal(9, Prefs.Get("coins", 9));
		Assert.True(Prefs.Get("music", true));
	}

	[Fact]
	public void ANegativeVariantIndexCountsFromTheEnd() {
		// A fresh manager is given both atlases so that Item can build its sprites.
		Futile.atlasManager = new FAtlasManager();
		Futile.atlasManager.LoadAtlas("Atlases/Alpha1");
		Futile.atlasManager.LoadAtlas("Atlases/Alpha2");
		Item item = new Item(0, 5, 13, new Vector2(41, 236), 1, new Vector2(14, 164));
		item.SetVariant(-1);
		// SetVariant(-1) must put the variant at index 4 into both layers.
		Assert.Same(item.layer1, item.variants[4].sprite1.container);
		Assert.Same(item.layer2, item.variants[4].sprite2.container);
	}

	[Fact]
	public void EventsReachAnalyticsWithTheirArgsWhenTrackedAndTheAdsWhenEnabled() {
		Handler ads = new Handler();
		Events.Initialize(ads);
		Events.Setup(new Config { trackEvents = true, adsEnabled = false });
		Hash args = new Hash();
		args["level"] = 3;
		// EnterPause prints nothing here, and WinGame's own args follow foo=bar.
		Assert.Equal("ParseAnalytics: event win_g foo=bar,level=3", Printed(() => { Events.Trigger(EvType.WinGame, args); Events.Trigger(EvType.EnterPause); }));
		Assert.Empty(ads.events);
		Events.Setup(new Config { trackEvents = false, adsEnabled = true });
		Assert.Equal("", Printed(() => Events.Trigger(EvType.WinGame)));
		Assert.Equal(new[] { "win_g" }, ads.events);
	}
}
