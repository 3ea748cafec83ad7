using UnityEngine;

public class ScreenshotCam : MonoSingleton<ScreenshotCam> {

	void Start () {
		// Hands this object's Camera to the GameManager singleton.
		MonoSingleton<GameManager>.instance.screenshotCam = GetComponent<Camera>();
	}

}
