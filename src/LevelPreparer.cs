/*
 * Copies the settings of the level picked under targetLevel from levelData into PlayerPrefs, then
 * loads that level's scene, where LevelLoader reads them back. targetLevel is used directly as the
 * list index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class LevelPreparer : MonoBehaviour {
	public List<LevelData> levelData = new List<LevelData>();

	// Use this for initialization
	void Start () {
		int id = PlayerPrefs.GetInt("targetLevel");
		PlayerPrefs.SetString("enemySpawned", levelData[id].enemySpawned);
		Debug.Log(levelData[id].enemySpawned);
		PlayerPrefs.SetInt("maxSpawned", levelData[id].maxEnemySpawned);
		PlayerPrefs.SetFloat("spawnDelay", levelData[id].spawnDelay);
		PlayerPrefs.SetInt("backgroundId", levelData[id].backgroundId);
		PlayerPrefs.SetString("enemyTitle", levelData[id].enemyTitle);
		SceneManager.LoadScene(levelData[id].sceneName);
	}
}
