/*
 * Shows an expanding ring. After StartEffect it grows by enlargeSpeed on each call and fades out,
 * then destroys itself at maxSize.
 */
using UnityEngine;

public partial class ShockWave : MonoBehaviour {
	public float maxSize;
	public float enlargeSpeed;
	public SpriteRenderer spriteren;
	private float fade = 1;
	private float fadeStep;

	// Use this for initialization
	void Start () {
		transform.localScale = Vector2.zero;
	}

	public void StartEffect() {
		// For example, maxSize 3 and enlargeSpeed 0.1 give 30 steps of 1/30 alpha each.
		fadeStep = 1f / (maxSize / enlargeSpeed);
		InvokeRepeating("Effect", 0, 0.01f);
	}

	void Effect() {
		fade -= fadeStep;
		float size = transform.localScale.x;
		if (size < maxSize) {
			transform.localScale = new Vector2(size + enlargeSpeed, size + enlargeSpeed);
			spriteren.color = new Color(1, 1, 1, fade);
		}
		else {
			Destroy(this.gameObject);
		}
	}
		// Update is called once per frame
	void Update () {
		
	}
}
