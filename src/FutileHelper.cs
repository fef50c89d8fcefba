/*
 * A single component, found or created on first use, that keeps the last node passed to
 * HandleNode. Item hands it a layer each time a variant is put on.
 */
using UnityEngine;

[System.Serializable]
public class FutileHelper : MonoBehaviour {
	static private FutileHelper _instance;
	static public FutileHelper instance {
		get {
			if(!_instance) // If _instance is not found
			{
				_instance = FindObjectOfType(typeof(FutileHelper)) as FutileHelper;
	            if (!_instance) //If Attempt 2 fails
	            {
	                var go = new GameObject("FutileHelper");
	                _instance = go.AddComponent<FutileHelper>();
	                DontDestroyOnLoad(go);
	            }
			}
			return _instance;
		}
	}

	public FNode node;
	public void HandleNode(FNode node) {
		this.node = node;
	}


	public void Update() {
	}
}
