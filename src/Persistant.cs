/*
 * Keeps its object across scene loads and sorts out copies on Awake. With alwaysNew, the newcomer
 * destroys every other copy. Otherwise a copy of the same type makes the newcomer destroy itself,
 * and copies of other types are destroyed.
 */
using UnityEngine;

public partial class Persistant : MonoBehaviour {
	public int type;
	public bool alwaysNew;
	public bool keep;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UnKeep() {
		keep = false;
		Destroy(this.gameObject);
	}

	public void Awake() {
		DontDestroyOnLoad(this);
		if (FindObjectsOfType(GetType()).Length > 1) {
			var persistent = FindObjectsOfType(GetType());
			for (int i = 0; i < persistent.Length; i++) {
				if (persistent[i] != this) {
					Persistant p = (Persistant)persistent[i];
					if (alwaysNew) {
						Destroy(p.gameObject);
					}
					else {
						if (p.type == type) {
							Destroy(this.gameObject);
						}
						else {
							Destroy(p.gameObject);
						}
					}
				}
			}
		}
	}
}
