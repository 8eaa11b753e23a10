/*
 * Sets up one level button from PlayerPrefs, where a level counts as unlocked when "level" +
 * number holds 1. The pulsing hint appears only on an unlocked level whose next level is still
 * locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class LevelPicker : MonoBehaviour {
	public int level;
	public Button levelButton;
	public Text levelText;
	public Color unlockedColor;
	public Color lockedColor;
	public GameObject circleHint;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("level" + level) == 1) { 
			levelButton.interactable = true ;
			levelText.color = unlockedColor;
			if (circleHint && PlayerPrefs.GetInt("level" + (level + 1)) == 0) {
				circleHint.SetActive(true);
			}
		}
		else {
			levelButton.interactable = false;
			levelText.color = lockedColor;
		}
	}
}
