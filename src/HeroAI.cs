/*
 * Drives a computer fighter through its HeroControl. Once a second, AIState moves a small state
 * machine between IDLE, APPROACH and AVOID. Each frame, while a target exists, Update moves
 * according to that state, rolls random jumps, ducks and stand-ups, and picks an attack based on
 * distance.
 */
using UnityEngine;

public partial class HeroAI : MonoBehaviour {
	public HeroControl controller;
	public float aggressiveness;
	public float attackRange;
	public float duckTendency;
	public float jumpTendency;
	private string state = "IDLE";
	private string lastState;
	private float stateTime;

	// Use this for initialization
	void Start () {
		aggressiveness = Mathf.Clamp(aggressiveness, 0, 100);
		InvokeRepeating("AIState", 0, 1);
	}

	void Update () {

		if (controller.target) {

			MovementControl();
			RandomJump();
			if (!controller.CheckDuck()) {
				RandomDuck();
			}
			else {
				RandomUnDuck();
			}

			RandomAttack();
			
		}
		
	}

	void MovementControl() {
		// The offset is -3 when the enemy is to the right and 3 otherwise, so BasicMove aims for a
		// point three units to the near side of the enemy.
		if (controller.target.transform.position.x > transform.position.x) {//if enemy was at the right side
			BasicMove(-3);
		}
		else {
			BasicMove(3);
		}
	}

	void BasicMove(float distance) {
		if (state == "APPROACH") {
			// APPROACH walks toward the aim point, calling Walk(true) when the point lies to the
			// right. AVOID reverses this, and any other state stops.
			if (controller.target.transform.position.x + distance > transform.position.x) {
				controller.Walk(true);
			}
			else {
				controller.Walk(false);
			}
		}
		else if (state == "AVOID"){
			if (controller.target.transform.position.x + distance > transform.position.x) {
				controller.Walk(false);
			}
			else {
				controller.Walk(true);
			}
		}
		else {
			controller.Stop();
		}
	}

	void RandomAttack() {
		float distance = Vector3.Distance(transform.position, controller.target.transform.position);
		float size = Mathf.Abs(transform.localScale.x);
		// A full skill meter always comes before normal attacks. Otherwise the range bands scale
		// with the absolute x scale and attackRange. With both at 1, the bands are 3, 5 and 7.5
		// units, with per-frame chances of 20, 10 and 7 percent times aggressiveness/100. For
		// example, aggressiveness 50 gives a 10% chance up close.
		if (controller.stats.curSkill >= controller.stats.skill) {
			controller.Skill();
		}
		else 
		if (distance < 3 * size * attackRange) {
			if (Random.Range(0, 100) < 20f * (aggressiveness / 100f)) {
				controller.HitLeft();
			}
		}
		else if (distance < 5 * size * attackRange) {
			if (Random.Range(0, 100) < 10f * (aggressiveness / 100f)) {
				if (controller.target.transform.position.y > transform.position.y + 1) {
					controller.HitUp();
				}
				else {
					controller.HitDown();
				}
			}
		}
		else if (distance < 7.5f * size * attackRange) {
			if (Random.Range(0, 100) < 7 * (aggressiveness / 100f)) {
				controller.HitRight();
			}
		}
		
	}

	void RandomDuck() {
		// With int arguments Random.Range gives 0 to 199, so for duckTendency up to 100 only a
		// roll of 0 passes. For example, duckTendency 50 gives 1 chance in 200 per frame.
		if (Random.Range(0, 200) < (duckTendency / 100f)) {
			controller.Duck();
		}
	}

	void RandomUnDuck() {
		if (Random.Range(0, 100) < 1) {
			controller.UnDuck();//try to do standup
		}
	}

	void RandomJump() {
		// This works like the duck roll but over 500 values, so jumpTendency 50 gives 1 chance in
		// 500 per frame.
		if (Random.Range(0, 500) < (jumpTendency / 100f)) {
			controller.Jump();
		}
	}

	/// <summary>
	/// A higher stateTime makes a change likelier. For example, with aggressiveness 50 and
	/// stateTime 4, an IDLE roll of 0–20 moves to APPROACH and a roll of 21–40 moves to AVOID.
	/// </summary>
	void AIState() {
		if (state == "IDLE") {
			float chance = Random.Range(0, 100);
			if (chance <= (aggressiveness / 10f) * stateTime) {
				state = "APPROACH";
			}
			else if (chance <= 10f * stateTime) {
				state = "AVOID";
			}
		}
		else if (state == "AVOID") {
			float chance = Random.Range(0, 100);
			if (chance <= (aggressiveness / 10f) * stateTime) {
				state = "APPROACH";
			}
			else if (chance <= 10 * stateTime) {
				state = "IDLE";
			}
		}
		else if (state == "APPROACH") {
			float chance = Random.Range(0, 100);
			if (chance <= (aggressiveness / 10f) * stateTime) {
				state = "IDLE";
			}
			else if (chance <= 10f * stateTime) {
				state = "AVOID";
			}
		}

		// The step comes before the reset check, so a state kept across calls reaches 4, 8, 12 and
		// so on, while a changed state starts again at 0. On the first call lastState is null,
		// which also resets it.
		stateTime += 4;
		if (lastState != state) {
			stateTime = 0;
		}
		lastState = state;

		
	}
}
