using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UnlockLevel(int level) {
		//set the level 
		PlayerPrefs.SetInt("level" + level, 1);
	}

	/// <summary>
	/// Unlocks the level after the current target, not after the highest unlocked.
	/// </summary>
	public void UnlockNextLevel() {
		PlayerPrefs.SetInt("level" + (PlayerPrefs.GetInt("targetLevel") + 1), 1);
	}

	/// <summary>
	/// Only moves the target; whether that level is unlocked is not checked.
	/// </summary>
	public void GoNextLevel() {
		PlayerPrefs.SetInt("targetLevel", PlayerPrefs.GetInt("targetLevel") + 1);
	}

	public void SetTargetLevel(int level) {
		PlayerPrefs.SetInt("targetLevel", level);
	}

	public int GetCurrentLevel() {
		return PlayerPrefs.GetInt("targetLevel");
	}
}
