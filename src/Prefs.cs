/*
 * Caches PlayerPrefs bool and int values in memory. Set only changes the cache and marks the key,
 * and Flush writes the marked keys back and saves.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public static class Prefs {
	static private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
	static private Dictionary<string, int>  _ints  = new Dictionary<string, int>();
	static private List<string> _updated_keys = new List<string>();

	static public int Get(string name, int defaultValue){
		if (!_ints.ContainsKey(name))
			_ints[name] = PlayerPrefs.GetInt (name, defaultValue);

		return _ints[name];
	}

	static public void Set(string name, int value) {
		AddKey(name);
		_ints[name] = value;
	}

	static public bool Get(string name, bool defaultValue) {
		if (!_bools.ContainsKey(name)) {
			if (PlayerPrefs.HasKey(name)){
				// Bools are stored as ints, and only 1 reads as true.
				_bools[name] = (PlayerPrefs.GetInt (name) == 1);
			}else {
				_bools[name] = defaultValue;
			}
		}

		return _bools[name];
	}

	static public void Set(string name, bool value) {
		AddKey(name);
		_bools[name] = value;
	}

	static private void AddKey(string key) {
		if (!_updated_keys.Contains(key))
			_updated_keys.Add(key);
	}

	static public void Clear() {
		_updated_keys.Clear();
		_ints.Clear();
		_bools.Clear();
		PlayerPrefs.DeleteAll();
    }

	static public void Flush() {
		foreach(string key in _updated_keys) {
			if (_ints.ContainsKey(key))
				PlayerPrefs.SetInt (key, _ints[key]);
			// A key present in both caches gets the bool written last.
			if (_bools.ContainsKey(key))
				PlayerPrefs.SetInt (key, _bools[key] ? 1 : 0);
		}

		_updated_keys.Clear();
		PlayerPrefs.Save();
	}
}
