/*
 * A weapon that damages any hero except its thrower. Throw gives it a body, pushes it away and
 * sets removal for three seconds later. A hit deals damage, knockback and a lock, and credits the
 * thrower's combo. Unless the weapon is everlasting, the hit also stops it and fades it out.
 */
using UnityEngine;

public partial class Projectile : MonoBehaviour {
	public GameObject thrower;
	public Rigidbody2D body;
	public TrailRenderer trail;
	public float attack;
	public float force;
	public float painIndex;
	public float lockTime;
	public float throwPower;
	public float rotation;
	public float timeDespawn;
	public bool everlasting;
	public bool isThrownWeapon;
	public GameObject shockwaveModel;
	public Transform shockwaveContainer;
	private bool activated;
	private GameObject previousTarget;

	// Use this for initialization
	void Start () {
	}

	public void Activate() {
		gameObject.SetActive(true);
		activated = true;
		trail.enabled = true;
	}

	public void Deactivate() {
		activated = false;
		trail.enabled = false;
	}

	void SelfDestruct() {
		Destroy(this.gameObject);
	}

	public void Throw() {
		if (!body) {
			gameObject.AddComponent<Rigidbody2D>();
			body = gameObject.GetComponent<Rigidbody2D>();
		}
		Activate();
		body.simulated = true;
		body.isKinematic = false;
		// The push is opposite to the sign of the thrower's x scale, so a scale of 1 with
		// throwPower 5 gives an impulse of 5 to the left. The spin is mirrored by this object's
		// own scale.
		body.AddForce(Vector2.right * -thrower.transform.localScale.x * throwPower, ForceMode2D.Impulse);
		float rot = rotation;
		if (transform.localScale.x < 0) {
			rot *= -1;
		}
		transform.Rotate(new Vector3(0, 0, rot));
		Invoke("SelfDestruct", 3);
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (activated && collision.gameObject.GetComponentInParent<HeroStats>() && collision.gameObject.GetComponentInParent<HeroStats>().gameObject != thrower) {//if the attack are activated and the object are a hero that are not the hero itself
			// A single-hit projectile credits one combo per hit. An everlasting one credits the
			// combo only when it meets a different hero from the last one, so repeated hits on the
			// same hero still deal damage but add no combo.
			if (!everlasting) {
				thrower.GetComponent<HeroStats>().AddCombo();
			}
			else {
				if (previousTarget) {
					if (previousTarget != collision.gameObject.GetComponentInParent<HeroStats>().gameObject) {
						thrower.GetComponent<HeroStats>().AddCombo();
						previousTarget = collision.gameObject.GetComponentInParent<HeroStats>().gameObject;
					}
				}
				else {
					previousTarget = collision.gameObject.GetComponentInParent<HeroStats>().gameObject;
					thrower.GetComponent<HeroStats>().AddCombo();
				}
			}
			GameObject target = collision.gameObject;
			target.GetComponentInParent<HeroStats>().TakeDamage(attack, painIndex);
			float sideForce = target.GetComponentInParent<Rigidbody2D>().gameObject.transform.position.x - transform.position.x;
			if (sideForce > 0) {
				sideForce = 1;
			}
			else if (sideForce < 0) {
				sideForce = -1;
			}
			target.GetComponentInParent<Rigidbody2D>().AddForce(Vector3.right * sideForce * force, ForceMode2D.Impulse);
			if (shockwaveModel) {
				GameObject wave = Instantiate(shockwaveModel, transform.position, transform.rotation, shockwaveContainer.transform);
				// For example, force 20 with painIndex 1 gives a wave of size 3.
				wave.GetComponent<ShockWave>().maxSize = (force * painIndex) / 10f + 1f;
				wave.GetComponent<ShockWave>().StartEffect();
			}
			collision.gameObject.GetComponentInParent<HeroControl>().CancelInvoke("Unlock");
			collision.gameObject.GetComponentInParent<HeroControl>().Lock(lockTime);
			// Disarming the projectile, making its body kinematic and zeroing its velocity leaves
			// it where it hit. The fade then replaces the three-second removal.
			if (!everlasting) {
				activated = false;
				GetComponent<Rigidbody2D>().isKinematic = true;
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				CancelInvoke("SelfDestruct");
				InvokeRepeating("FadeOut", 0, 0.01f);
			}
		}
	}

	void FadeOut() {
		Color col = GetComponent<SpriteRenderer>().color;
		// Each call removes 0.01/timeDespawn alpha, so full opacity takes 100 × timeDespawn calls
		// to clear. For example, timeDespawn 0.5 takes 50 calls.
		col = new Color(col.r, col.g, col.b, col.a - (0.01f / timeDespawn));
		GetComponent<SpriteRenderer>().color = col;
		if (col.a <= 0) {
			CancelInvoke("FadeOut");
			SelfDestruct();
		}
	}
}
