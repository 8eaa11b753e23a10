/*
 * Fades a full-screen CanvasGroup out when a scene starts and back in before leaving. ChangeScene
 * stores the target and loads it once the fader is fully opaque, or loads at once when there is no
 * fader. With timedChange, it moves to timedTarget after timeChange seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class SceneChanger : MonoBehaviour {
	public CanvasGroup fader;
	public bool timedChange;
	public float timeChange;
	public string timedTarget;
	private string savedScene;

	// Use this for initialization
	void Start () {
		if (fader) {
			InvokeRepeating("SceneFadeOut", 0, 0.01f);
			fader.gameObject.SetActive(true);
			fader.alpha = 1;
		}
		if (timedChange) {
			Invoke("Change", timeChange);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Change() {
		ChangeScene(timedTarget);
	}

	public void Exit() {
		Application.Quit();
	}

	public void ChangeScene(string targetScene) {
		if (fader) {
			InvokeRepeating("SceneFadeIn", 0, 0.01f);
			fader.gameObject.SetActive(true);
			fader.alpha = 0;
			savedScene = targetScene;
		}
		else {
			SceneManager.LoadScene(targetScene);
		}
	}

	void SceneFadeIn() {
		// At 0.05 per call, every 0.01 seconds, a full fade takes 20 calls.
		fader.alpha += 0.05f;
		if (fader.alpha >= 1) {
			fader.alpha = 1;
			CancelInvoke("SceneFadeIn");
			SceneManager.LoadScene(savedScene);
		}
	}

	void SceneFadeOut() {
		fader.alpha -= 0.05f;
		if (fader.alpha <= 0) {
			fader.alpha = 0;
			fader.gameObject.SetActive(false);
			CancelInvoke("SceneFadeOut");
		}
	}
}
