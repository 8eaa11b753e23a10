/*
 * Drives a character selection menu. Next and Prev step through the index with wraparound, and
 * Select jumps straight to one. Each shows the chosen model and name, then asks Pick to save the
 * index under charname + "Selected". Pick saves only when unlockedCharacters marks that slot
 * unlocked, and the CostumeLocker entries write those flags during the refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterPicker : MonoBehaviour {
	public bool display;
	public string charname;
	public List<GameObject> characters = new List<GameObject>();
	public List<bool> unlockedCharacters = new List<bool>();
	public List<CostumeLocker> costumeLockers = new List<CostumeLocker>();
	public Text charText;
	private int selected;

	// Use this for initialization
	void Start () {
		selected = PlayerPrefs.GetInt(charname + "Selected");
		RefreshSelectedCharacter();
	}

	public void Pick() {
		// Select, Next and Prev refresh before calling Pick, so while display is on this flag has
		// just been recomputed for the new slot.
		if (unlockedCharacters[selected]) {//if character was unlocked in this game session
			PlayerPrefs.SetInt(charname + "Selected", selected);//save 
		}
	}

	public void Select(int num) {
		selected = num;
		RefreshSelectedCharacter();
		Pick();
	}

	public void Next() {
		selected++;
		if (selected >= characters.Count) {
			selected = 0;
		}
		RefreshSelectedCharacter();
		Pick();
	}

	public void Prev() {
		selected--;
		if (selected < 0) {
			selected = characters.Count - 1;
		}
		RefreshSelectedCharacter();
		Pick();
	}

	void RefreshSelectedCharacter() {
		if (display) {
			for (int i = 0; i < characters.Count; i++) {
				characters[i].SetActive(false);
			}
			characters[selected].SetActive(true);
			charText.text = characters[selected].GetComponent<HeroStats>().fighterName;

			for (int i = 0; i < costumeLockers.Count; i++) {
				if (costumeLockers[i]) {
					costumeLockers[i].Refresh();
					costumeLockers[i].Hide();
				}
			}
			// Every locker was hidden above, so refreshing the selected one again shows its lock
			// only if it is still locked. costumeLockers needs an entry at each character index.
			if (costumeLockers[selected]) {
				costumeLockers[selected].Refresh();
			}
		}
	}
}
