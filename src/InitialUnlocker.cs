using System.Collections.Generic;
using UnityEngine;

public partial class InitialUnlocker : MonoBehaviour {
	public List<int> defaultLevels = new List<int>();

	// Use this for initialization
	void Start () {
		// Runs every start, so default levels stay unlocked even after resets.
		for (int i = 0; i < defaultLevels.Count; i++) { 
			PlayerPrefs.SetInt("level" + defaultLevels[i], 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
