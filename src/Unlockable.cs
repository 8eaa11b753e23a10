/*
 * Switches each slot between an enabled and a disabled button using the saved "duel" value. Slot i
 * is enabled when the value is greater than i, so 2 enables the first two slots. Unlock only ever
 * raises the value, and disabledButton needs an entry for each enabledButton.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Unlockable : MonoBehaviour {
	public List<GameObject> enabledButton = new List<GameObject>();
	public List<GameObject> disabledButton = new List<GameObject>();

	// Use this for initialization
	void Start () {
		if (enabledButton.Count > 0) {
			for (int i = 0; i < enabledButton.Count; i++) {
				if (PlayerPrefs.GetInt("duel") > i) {
					enabledButton[i].SetActive(true);
					disabledButton[i].SetActive(false);
				}
				else {
					enabledButton[i].SetActive(false);
					disabledButton[i].SetActive(true);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Unlock(int level) {
		if (level > PlayerPrefs.GetInt("duel")) {
			PlayerPrefs.SetInt("duel", level);
		}
	}
}
