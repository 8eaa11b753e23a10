/*
 * Switches on one fighter from a list of instances and wires it into the fight. For the main
 * character it reads the saved choice under charname + "Selected" and hands that fighter to the
 * camera, game manager, joystick and HP bar. For an opponent, LevelLoader calls EnemyLoad with the
 * index to use as fighter2.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CharacterLoader : MonoBehaviour {
	public bool isMainCharacter;
	public string charname;
	public List<GameObject> characters = new List<GameObject>();
	public CameraFollow camFollow;
	public HeroGameLord gameManager;
	public JoystickController joystickController;
	public HPBarManager barManager;
	private int selected;

	// Use this for initialization
	void Start () {
		if (isMainCharacter) {
			// A missing key reads as 0, so the first character is used until a choice is saved.
			selected = PlayerPrefs.GetInt(charname + "Selected");
			RefreshSelectedCharacter();
			camFollow.target = characters[selected].transform;
			gameManager.fighter1 = characters[selected].GetComponent<HeroControl>();
			joystickController.fighter = characters[selected].GetComponent<HeroControl>();
			barManager.target = characters[selected];
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void RefreshSelectedCharacter() {
		for (int i = 0; i < characters.Count; i++) {
			characters[i].SetActive(false);
		}
		characters[selected].SetActive(true);
	}

	public void EnemyLoad(int index) {
		selected = index;
		RefreshSelectedCharacter();
		gameManager.fighter2 = characters[selected].GetComponent<HeroControl>();
		barManager.target = characters[selected];
	}
}
