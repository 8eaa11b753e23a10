using System.Collections.Generic;
using UnityEngine;

public partial class CameraTargetChanger : MonoBehaviour {
	public CameraFollow camFol;
	public List<Transform> targets = new List<Transform>();
	public float interval;
	private int index;

	// Use this for initialization
	void Start () {
		InvokeRepeating("ChangeTarget", 0, interval);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Cycles through targets in order and wraps to the first; an empty list throws.
	/// </summary>
	void ChangeTarget() {
		camFol.target = targets[index];
		index++;
		if (index >= targets.Count) {
			index = 0;
		}
	}
}
