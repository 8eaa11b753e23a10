/*
 * Shows a panel for the first Unlocker whose CheckUnlocked returns true and remembers which one it
 * was. Equip then saves that item's unlockId under its charName + "Selected". Start runs every
 * check once without showing anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UnlockNotificationSystem : MonoBehaviour {
	public List<Unlocker> unlockers = new List<Unlocker>();
	public GameObject panel;
	public Text itemName;
	public Image itemIcon;
	private int lastIndex;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < unlockers.Count; i++) {
			unlockers[i].CheckUnlocked();
		}
	}

	public void CheckUnlocked() {
		for (int i = 0; i < unlockers.Count; i++) {
			if (unlockers[i].CheckUnlocked()) {
				panel.SetActive(true);
				itemName.text = unlockers[i].itemName;
				itemIcon.sprite = unlockers[i].icon;
				lastIndex = i;
				break;
			}
		}
	}

	public void Equip() {
		PlayerPrefs.SetInt(unlockers[lastIndex].charName + "Selected", unlockers[lastIndex].unlockId);
	}

}
