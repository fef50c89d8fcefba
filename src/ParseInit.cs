using UnityEngine;

// This script initilaizes all parse classes
[System.Serializable]
public class ParseInit : Parse.ParseInitializeBehaviour {
	/// <summary>
	/// Subclasses must be registered before any ParseQuery of Ad or Config runs.
	/// </summary>
	public override void Awake() {
		base.Awake();

		Parse.ParseObject.RegisterSubclass<Ad>();
		Parse.ParseObject.RegisterSubclass<Config>();
	}
}
