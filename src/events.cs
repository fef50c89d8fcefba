/*
 * EvType is a fixed set of named events, each carrying the string used on the wire and whether
 * analytics should record it. Events holds the handler given by Initialize and the Config given by
 * Setup. Trigger does nothing until Setup has run; after that it sends tracked events to Parse
 * analytics and, when ads are enabled, passes the event name to the handler. AdManager calls
 * Initialize before starting the Config query whose callback calls Setup.
 */
using Boo.Lang;
using System.Collections.Generic;

using Parse;

[System.Serializable]
public sealed class EvType {
	public static readonly EvType LoadApplicaction   = new EvType("load_app", false);
	public static readonly EvType FirstRunApplicaction   = new EvType("f_run_app", true);
	public static readonly EvType ExitApplicaction   = new EvType("ex_app", false);

	private readonly string eventName;

	/// <summary>
	/// Affects analytics only; ads are matched on every event whatever this value is.
	/// </summary>
	public readonly bool   shouldBeTracked;

	/// <summary>
	/// The constructor is private, so the static fields are the only instances and can be compared
	/// by reference.
	/// </summary>
	private EvType(string EventName, bool ShouldBeTracked) {
		this.eventName       = EventName;
		this.shouldBeTracked = ShouldBeTracked;
	}

	public static readonly EvType WinGame   = new EvType("win_g", true);
	public static readonly EvType LoseGame   = new EvType("lose_g", true);
	public static readonly EvType LeaveGame   = new EvType("leave_g", true);

	public static readonly EvType EnterMoreGames   = new EvType("en_more_g", true);

	public static readonly EvType EnterPause   = new EvType("en_pause", false);
	public static readonly EvType ExitPause   = new EvType("ex_pause", false);

	public static readonly EvType EnterInGamePage   = new EvType("en_in_game_p", false);
	public static readonly EvType ExitInGamePage   = new EvType("ex_in_game_p", false);

	public static readonly EvType EnterMainPage   = new EvType("en_main_p", false);
	public static readonly EvType ExitMainPage   = new EvType("ex_main_p", false);

	public static readonly EvType EnterWorldsPage   = new EvType("en_worlds_p", false);
	public static readonly EvType ExitWorldsPage   = new EvType("ex_worlds_p", false);

	public static readonly EvType EnterLevelsPage   = new EvType("en_levels_p", false);
	public static readonly EvType ExitLevelsPage   = new EvType("ex_levels_p", false);

	public static readonly EvType EnterSettingsPage   = new EvType("en_settings_p", false);
 	public static readonly EvType ExitSettingsPage   = new EvType("ex_settings_p", false);
 
 	public static readonly EvType EnterStorePage   = new EvType("en_store_p", false);
 	public static readonly EvType ExitStorePage   = new EvType("ex_store_p", false);
 
 	public static readonly EvType EnterScorePage   = new EvType("en_score_p", false);
 	public static readonly EvType ExitScorePage   = new EvType("ex_score_p", false);

 	public static readonly EvType EnterHelpPage   = new EvType("en_help_p", false);
 	public static readonly EvType ExitHelpPage   = new EvType("ex_help_p", false);

	/// <summary>
	/// This string is both the analytics event name and the value matched against Ad.eventName.
	/// </summary>
	public override string ToString() {
		return eventName;
	}
}

[System.Serializable]
public class Events {
	static protected IEventHandler eventHandler;
	static protected bool initialized = false;
	static public Config config;

	static public void Initialize(IEventHandler evHdlr) {
		eventHandler = evHdlr;
	}

	static public void Setup(Config cfg) {
		config = cfg;

		initialized = true;
	}
	
	static public void Trigger(EvType ev) {
		Trigger(ev, null);
	}

	static public void Trigger(EvType ev, Hash args) {
		if (!initialized)
			return;

		if (config.trackEvents) {
			if (ev.shouldBeTracked) {
	        	Dictionary<string, string> data = new Dictionary<string, string>();
		        // Each tracked event carries this entry, then any args; a key repeated in args
		        // overwrites it.
		        data["foo"] = "bar";

		        if (args != null) {
			        foreach (System.Collections.DictionaryEntry entry in args) {
			        	// Keys must be strings or the cast throws, and values become strings
			        	// through ToString.
			        	data[(string)entry.Key] = entry.Value.ToString();
			        }
		        }

	        	ParseAnalytics.TrackEventAsync(ev.ToString(), data);
	        }	    
	    }

	    // Needs Initialize to have run before Setup, as the handler is called directly.
	    if (config.adsEnabled)
	    	eventHandler.HandleEvent(ev.ToString());
	}
}
