/*
 * Holds a fighter's numbers and applies hits to them. TakeDamage lowers curHp and raises pain
 * after subtracting defense, and adds the shield bonuses only when isShielding and the HeroControl
 * shield are both on. Regen restores hpRegen each second up to maxHp. AddCombo counts hits, fills
 * the skill meter and keeps the saved best combo.
 */
using UnityEngine;

public partial class HeroStats : MonoBehaviour {
	public string fighterName;
	public Color colorTheme;
	public SpriteRenderer targetHead;
	public HeroSound soundManager;
	public float maxHp;
	public float curHp;
	public float hpRegen;
	public float attack;
	public float defense;
	public float force;
	public float speed;
	public float acceleration;
	public float jumpForce;
	public float animSpeed;
	public float stunEndurance;
	public float pain;
	public float painEndurance;
	public bool isShielding;
	public float shieldBonus;
	public float shieldEnduranceBonus;
	public float skill;
	public float curSkill;
	public float curCombo;
	private float comboCountdown;

	// Use this for initialization
	void Start () {
		curHp = maxHp;
		InvokeRepeating("Regen", 1, 1);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void TakeDamage(float damage, float painIndex) {
		// A fighter at 0 HP or below ignores further hits. Damage below defense clamps to 0, so 8
		// damage against defense 5 costs 3 HP.
		if (curHp > 0) {
			if (isShielding && gameObject.GetComponent<HeroControl>().shieldOn) {
				curHp -= Mathf.Clamp(damage - (defense + shieldBonus), 0, 9999);
				pain += Mathf.Clamp(painIndex - (painEndurance + shieldEnduranceBonus), 0, 1000);
				if (soundManager && soundManager.shieldHitSounds.Count > 0) {
					soundManager.PlayShieldHitSound(Random.Range(0, soundManager.shieldHitSounds.Count));
				}
			}
			else {
				curHp -= Mathf.Clamp(damage - defense, 0, 9999);
				pain += Mathf.Clamp(painIndex - painEndurance, 0, 1000);
				if (soundManager && soundManager.hitSounds.Count > 0) {
					soundManager.PlayHitSound(Random.Range(0, soundManager.hitSounds.Count));
				}
			}
		}
		
	}

	public void CurePain() {
		pain = 0;
	}

	public void AddCombo() {
		curCombo++;
		if (curCombo > PlayerPrefs.GetInt("topCombo")) {
			PlayerPrefs.SetInt("topCombo", (int)curCombo);
		}
		// The gain grows with the combo: the first hit adds 3, the fourth adds 6, and curSkill is
		// capped at skill.
		curSkill += (2f * (1f + curCombo / 2f));
		if (curSkill > skill) {
			curSkill = skill;
		}
		// Each hit restarts a countdown that ticks every second after a one-second delay. The
		// combo therefore drops to 0 about two seconds after the last hit.
		comboCountdown = 2;
		CancelInvoke("StartCountdown");
		InvokeRepeating("StartCountdown", 1, 1);
	}

	void Regen() {
		curHp += hpRegen;
		if (curHp > maxHp) {
			curHp = maxHp;
		}
	}

	void StartCountdown() {
		comboCountdown--;
		if (comboCountdown <= 0) {
			comboCountdown = 0;
			curCombo = 0;
		}
	}
}
