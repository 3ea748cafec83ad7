/*
 * Gives GameManager this object's Camera as its screenshot camera on start.
 */
using UnityEngine;

public class ScreenshotCam : MonoSingleton<ScreenshotCam> {

	void Start () {
		GameManager.instance.screenshotCam = GetComponent<Camera>();
	}

}
