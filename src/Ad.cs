/*
 * Maps a row of the Parse "Ad" class onto typed properties, each reading and writing its stored
 * field by key, and adds per-run state that decides when the ad is shown. AdManager loads these
 * rows, counts attempts on them and calls trackView after a show.
 */
using UnityEngine;

using Parse;

[System.Serializable]
[ParseClassName("Ad")]
public class Ad : ParseObject {
	[ParseFieldName("ID")]
	public string ID {
	  get { return GetProperty<string>("ID"); }
	  set { SetProperty<string>(value, "ID"); }
	}

	[ParseFieldName("provider")]
	public string provider {
	  get { return GetProperty<string>("provider"); }
	  set { SetProperty<string>(value, "provider"); }
	}

	/// <summary>
	/// The stored key is "event". AdManager compares it with the name an EvType gives from
	/// ToString.
	/// </summary>
	[ParseFieldName("event")]
	public string eventName {
	  get { return GetProperty<string>("event"); }
	  set { SetProperty<string>(value, "event"); }
	}

	[ParseFieldName("adType")]
	public string adType {
	  get { return GetProperty<string>("adType"); }
	  set { SetProperty<string>(value, "adType"); }
	}
	
	[ParseFieldName("frecuency")]
	public int frecuency {
	  get { return GetProperty<int>("frecuency"); }
	  set { SetProperty<int>(value, "frecuency"); }
	}

	[ParseFieldName("skip")]
	public int skip {
	  get { return GetProperty<int>("skip"); }
	  set { SetProperty<int>(value, "skip"); }
	}

	[ParseFieldName("views")]
	public int views {
	  get { return GetProperty<int>("views"); }
	  set { SetProperty<int>(value, "views"); }
	}
	/// <summary>
	/// This is not a Parse field, so it is not saved and starts at 0 each run. AdManager adds one
	/// for each matching event.
	/// </summary>
	public int attempts;

	/// <summary>
	/// Increment queues an atomic add of one to "views", and SaveAsync sends it without the caller
	/// waiting on the result.
	/// </summary>
	public void trackView() {
		Increment("views");

		SaveAsync();
	}

	public bool shouldShow {
		get {
			// A frecuency of 0 (or none set) never shows. With frecuency 3 the ad shows on
			// attempts 0, 3, 6, so the first matching event always shows it.
			return enabled && frecuency > 0 && (attempts >= 0) && (attempts % frecuency == 0);
		}
	}

	[ParseFieldName("enabled")]
	public bool enabled {
	  get { return GetProperty<bool>("enabled"); }
	  set { SetProperty<bool>(value, "enabled"); }
	}

	[ParseFieldName("shouldBeTracked")]
	public bool shouldBeTracked {
	  get { return GetProperty<bool>("shouldBeTracked"); }
	  set { SetProperty<bool>(value, "shouldBeTracked"); }
	}
}
