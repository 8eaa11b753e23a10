/*
 * Shows one background from the list at a time: every entry is switched off, then the one at the
 * given index is switched on and kept in backgroundId. LevelLoader calls ChangeBackground with the
 * saved index.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BackgroundPreparer : MonoBehaviour {
	public List<GameObject> backgrounds = new List<GameObject>();
	public int backgroundId;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < backgrounds.Count; i++) {
			backgrounds[i].SetActive(false);
		}
		ChangeBackground(backgroundId);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeBackground(int id) {
		for (int i = 0; i < backgrounds.Count; i++) {
			backgrounds[i].SetActive(false);
		}
		backgroundId = id;
		backgrounds[id].SetActive(true);
	}
}
