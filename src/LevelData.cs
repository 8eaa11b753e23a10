/// <summary>
/// One level's settings; LevelPreparer copies the target level's into preferences for LevelLoader.
/// </summary>
[System.Serializable]
public class LevelData {
	public string sceneName;
	// Army levels list type indices separated by ';', duel levels one character index.
	public string enemySpawned;
	public int maxEnemySpawned;
	public float spawnDelay;
	public int backgroundId;
	public string enemyTitle;
}
