/*
 * Runs an army fight. Spawn repeats every spawnDelay seconds and creates enemies in the order of
 * spawnIdSequence at random spawn points, as long as fewer than maximumSpawned are alive. Update
 * counts the dead and sets finished once every enemy in the sequence has fallen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MobSpawner : MonoBehaviour {
	public List<GameObject> model = new List<GameObject>();
	public List<int> spawnIdSequence = new List<int>();
	public List<Transform> spawners = new List<Transform>();
	public Transform container;
	public int maximumSpawned;
	public float spawnDelay;
	public string enemyTitle;
	public Text killCountText;
	public bool finished;
	private List<GameObject> spawnedArmy = new List<GameObject>();
	private int counterIdSequence;
	private int killCount;

	// Use this for initialization
	void Start () {
		InvokeRepeating("Spawn", 0.1f, spawnDelay);
	}

	void Update() {
		killCountText.text = enemyTitle + " Defeated: " + killCount + " of " + spawnIdSequence.Count;
		if (!finished) {
			for (int i = 0; i < spawnedArmy.Count; i++) {
				if (spawnedArmy[i].GetComponent<HeroControl>().isDead) {
					killCount++;
					// Each kill also adds one to a saved total under enemyTitle + "Kills".
					PlayerPrefs.SetInt(enemyTitle + "Kills", PlayerPrefs.GetInt(enemyTitle + "Kills") + 1);
					spawnedArmy.RemoveAt(i);
					// Stepping back after RemoveAt stops the next entry, which has shifted into
					// this slot, from being skipped.
					i--;
					if (killCount >= spawnIdSequence.Count) {
						finished = true;
						return;
					}
				}
			}
		}
	}

	void Spawn() {
		if (spawnedArmy.Count < maximumSpawned) {
			int spawnId = Random.Range(0, spawners.Count);
			GameObject nHero = Instantiate(model[spawnIdSequence[counterIdSequence]], spawners[spawnId].position, spawners[spawnId].rotation, spawners[spawnId]);
			nHero.GetComponent<HeroControl>().SetContainers(container);
			spawnedArmy.Add(nHero);
			counterIdSequence++;
			// The repeating call stops once the whole sequence has been spawned.
			if (counterIdSequence >= spawnIdSequence.Count) {
				CancelInvoke("Spawn");
			}
			Debug.Log(counterIdSequence);
		}
	}
}
