using UnityEngine;

/// <summary>
/// An item that opens when the counter stored under targetData reaches minimum, as CostumeLocker
/// does; Equip selects unlockId for charName.
/// </summary>
[System.Serializable]
public class Unlocker {
	public string itemName;
	public Sprite icon;
	public string charName;
	public int unlockId;
	public string targetData;
	public int minimum;
	private bool announced;

	/// <summary>
	/// True only the first time the item is found unlocked, so each unlock is announced once.
	/// </summary>
	public bool CheckUnlocked() {
		if (announced || PlayerPrefs.GetInt(targetData) < minimum) {
			return false;
		}
		announced = true;
		return true;
	}
}
