/*
 * Pulses the object's x and y scale between minSize and maxSize and leaves z as it is. The scale
 * changes by speed each frame with no time scaling, so the pulse rate follows the frame rate.
 */
using UnityEngine;

public partial class CircleHint : MonoBehaviour {
	public float minSize;
	public float maxSize;
	public float speed;
	private bool enlarging;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (enlarging) {
			transform.localScale = new Vector3(transform.localScale.x + speed, transform.localScale.y + speed, transform.localScale.z);
			if (transform.localScale.x > maxSize) {
				enlarging = false;
			}
		}
		else {
			transform.localScale = new Vector3(transform.localScale.x - speed, transform.localScale.y - speed, transform.localScale.z);
			if (transform.localScale.x < minSize) {
				enlarging = true;
			}
		}
	}
}
