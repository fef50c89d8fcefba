/*
 * Typed view of the first row of the Parse "Config" class, fetched by AdManager and kept in
 * Events.config. Its flags decide whether events are tracked, ad views are counted and ads are
 * handled at all.
 */
using UnityEngine;

using Parse;

[System.Serializable]
[ParseClassName("Config")]
public class Config : ParseObject {
	[ParseFieldName("trackEvents")]
	public bool trackEvents {
	  get { return GetProperty<bool>("trackEvents"); }
	  set { SetProperty<bool>(value, "trackEvents"); }
	}

	[ParseFieldName("trackAds")]
	public bool trackAds {
	  get { return GetProperty<bool>("trackAds"); }
	  set { SetProperty<bool>(value, "trackAds"); }
	}

	[ParseFieldName("adsEnabled")]
	public bool adsEnabled {
	  get { return GetProperty<bool>("adsEnabled"); }
	  set { SetProperty<bool>(value, "adsEnabled"); }
	}

	[ParseFieldName("heyzapPublisherId")]
	public string heyzapPublisherId {
		get { return GetProperty<string>("heyzapPublisherId"); }
	}

}
