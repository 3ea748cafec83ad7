/*
 * Keeps one loading screen across scenes: it fades its background over duration seconds, then
 * hides itself and shows the menu canvas and main camera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;	
using System.Collections.Generic;

public class LoadingManager : MonoBehaviour {
	
	Camera cam;
	public Canvas canvas;
	public Image background;
	public Canvas menuCanvas;
	public float duration;
	public bool fadeIn=true;


	void Awake() {
		GameObject[] objs = GameObject.FindGameObjectsWithTag("LoadingManager");
		// A later tagged copy destroys itself, so only the first one lives on through scene loads.
		if (objs.Length > 1) {
			name="trash";
			Destroy (this.gameObject);
		}
		
	}

	void Start() { 
		DontDestroyOnLoad(gameObject);
		cam=Camera.main;
		background.canvasRenderer.SetAlpha(fadeIn ? 0f : 1f);
		background.CrossFadeAlpha(fadeIn ? 1f : 0f, duration, false);
		StartCoroutine(DisableCanvas());
	}
	
	IEnumerator DisableCanvas() {
		yield return new WaitForSeconds(duration);
		cam.enabled = true;
		canvas.enabled = false;
		menuCanvas.enabled= true;
	}
	
	void OnLevelWasLoaded() { 
		cam = Camera.main;
		// Only TempHome shows the menu after a load; cam is looked up again since the main camera
		// can differ per scene.
		if (Application.loadedLevelName == "TempHome") { 
			canvas.enabled = false;
			menuCanvas.enabled = true;
		} else {
			canvas.enabled = false;
			menuCanvas.enabled = false;
		}
	}
}
