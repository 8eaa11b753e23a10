/*
 * Passes the start of every 2D collision, from any collider, to TouchGround on its fighter.
 */
using UnityEngine;

public partial class GroundDetector : MonoBehaviour {
	public HeroControl controller;

	void OnCollisionEnter2D(Collision2D collision) {
		controller.TouchGround();
	}
}
