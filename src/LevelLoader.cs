/*
 * Applies the level settings that LevelPreparer saved in PlayerPrefs. In army mode, the
 * semicolon-separated enemySpawned string becomes the spawner's list of model indices, and the
 * spawner also gets its limits and title. Otherwise enemySpawned holds one index, which goes to
 * EnemyLoad. Both modes show the saved background.
 */
using UnityEngine;

public partial class LevelLoader : MonoBehaviour {
	public bool isArmy;
	public MobSpawner armySpawner;
	public CharacterLoader charLoader;
	public BackgroundPreparer backgroundPrep;

	// Use this for initialization
	void Start () {
		if (isArmy) {
			string[] enemySpawned = PlayerPrefs.GetString("enemySpawned").Split(';');
			armySpawner.spawnIdSequence.Clear();
			for (int i = 0; i < enemySpawned.Length; i++) {
				armySpawner.spawnIdSequence.Add(int.Parse(enemySpawned[i]));
			}
			armySpawner.maximumSpawned = PlayerPrefs.GetInt("maxSpawned");
			armySpawner.spawnDelay = PlayerPrefs.GetFloat("spawnDelay");
			armySpawner.enemyTitle = PlayerPrefs.GetString("enemyTitle");
		}
		else {
			Debug.Log(PlayerPrefs.GetString("enemySpawned"));
			charLoader.EnemyLoad(int.Parse(PlayerPrefs.GetString("enemySpawned")));
		}
		backgroundPrep.ChangeBackground(PlayerPrefs.GetInt("backgroundId"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
