/*
 * Plays fighter sounds by list index through two sources, one for attacks and one for normal and
 * shield hits. PlayOneShot lets clips overlap, and each index must be valid for its list.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class HeroSound : MonoBehaviour {
	public AudioSource attackSource;
	public AudioSource hitSource;
	public List<AudioClip> attackSounds = new List<AudioClip>();
	public List<AudioClip> hitSounds = new List<AudioClip>();
	public List<AudioClip> shieldHitSounds = new List<AudioClip>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void PlayAttackSound(int index) {
		attackSource.PlayOneShot(attackSounds[index]);
	}

	public void PlayHitSound(int index) {
		hitSource.PlayOneShot(hitSounds[index]);
	}

	public void PlayShieldHitSound(int index) {
		hitSource.PlayOneShot(shieldHitSounds[index]);
	}
}
