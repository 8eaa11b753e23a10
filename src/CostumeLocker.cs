/*
 * Decides whether one character slot in a CharacterPicker is unlocked. It compares a saved
 * counter, the PlayerPrefs int under targetData, with minimum and writes the result into the
 * picker's unlockedCharacters at index.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CostumeLocker : MonoBehaviour {
	public CharacterPicker picker;
	public int index;
	public string targetData;
	public int minimum;
	public GameObject locker;
	public Text currentTxt;
	public Text targetTxt;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Refresh() {
		if (PlayerPrefs.GetInt(targetData) >= minimum) {
			if (locker) {
				locker.SetActive(false);
			}
			picker.unlockedCharacters[index] = true;
		}
		else {
			if (locker) {
				locker.SetActive(true);
			}
			picker.unlockedCharacters[index] = false;

			// For example, a counter of 7 against a minimum of 10 shows 7 and 10 on the lock.
			if (currentTxt) {
				currentTxt.text = PlayerPrefs.GetInt(targetData).ToString();
			}
			if (targetTxt) {
				targetTxt.text = minimum.ToString();
			}
		}
	}

	public void Hide() {
		if (locker) {
			locker.SetActive(false);
		}
	}
}
