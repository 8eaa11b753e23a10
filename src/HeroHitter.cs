/*
 * Acts as a melee hitbox. Activate arms it with a pain value. The first opposing hero to enter its
 * trigger takes damage and knockback and credits a combo to the attacker, and then the hitbox
 * disarms until the next Activate. A shockwave is spawned when a model is set.
 */
using UnityEngine;

public partial class HeroHitter : MonoBehaviour {
	public GameObject self;
	public HeroStats stats;
	public float damageMultiplier;
	public float forceMultiplier;
	public TrailRenderer trail;
	public GameObject shockwaveModel;
	public GameObject shockwaveContainer;
	private bool activated;
	private float painIndex;

	// Use this for initialization
	void Start () {
		if (trail) {
			trail.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Activate(float pain) {
		activated = true;
		if (trail) {
			trail.enabled = true;
		}
		painIndex = pain;
	}

	public void Deactivate() {
		activated = false;
		if (trail) {
			trail.enabled = false;
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (activated && collision.gameObject.GetComponentInParent<HeroStats>()) {//if the attack are activated and the object are a hero
			LayerMask targetLayer = self.GetComponent<HeroControl>().targets; //see if the object are an opponent
			// The OR leaves the mask unchanged only when the collider's layer bit is already set,
			// so only layers in the attacker's targets mask count as opponents.
			if (targetLayer == (targetLayer | (1 << collision.gameObject.layer))) {
				GetComponentInParent<HeroStats>().AddCombo();
				GameObject target = collision.gameObject;
				target.GetComponentInParent<HeroStats>().TakeDamage(stats.attack * damageMultiplier * painIndex, painIndex * forceMultiplier);
				// The push direction is reduced to -1, 0 or 1 by which side of the attacker the
				// target's body is on. Stats, the multiplier and pain set its strength.
				float sideForce = target.GetComponentInParent<Rigidbody2D>().gameObject.transform.position.x - self.transform.position.x;
				if (sideForce > 0) {
					sideForce = 1;
				}
				else if (sideForce < 0) {
					sideForce = -1;
				}
				target.GetComponentInParent<Rigidbody2D>().AddForce(Vector3.right * sideForce * stats.force * forceMultiplier * painIndex, ForceMode2D.Impulse);
				activated = false;
				if (shockwaveModel) {
					GameObject wave = Instantiate(shockwaveModel, transform.position, transform.rotation, shockwaveContainer.transform);
					// For example, force 10, multiplier 1 and pain 2 give a wave that grows to
					// size 3.
					wave.GetComponent<ShockWave>().maxSize = (stats.force * forceMultiplier * painIndex) / 10f + 1f;
					wave.GetComponent<ShockWave>().StartEffect();
				}
			}
		}
	}
}
