using UnityEngine;

public class SimpleCutCamera : MonoBehaviour {

	private Transform car;
	private Camera cam;
	
	private bool activeCUT;
	
	private GameObject _levelManager;
	
	void StartCutCam () {
		car = GameObject.Find("Car").transform;//Find car transform
		cam = GameObject.Find("Camera").GetComponent<Camera>();//Find main camera component
		camera.enabled = false;//Dissable camera on start
		activeCUT = false;//Set cutscene to false
		_levelManager = GameObject.Find("LevelManager");
	}

	/// <summary>
	/// The trigger only fires for objects tagged Player, and Unity needs a Rigidbody on one side of
	/// the contact.
	/// </summary>
	void OnTriggerEnter (Collider other) {

		if (other.gameObject.tag == "Player")
		{
			// The two cameras are swapped so only one renders at a time.
			camera.enabled = true;//switch on the cutscene camera
            cam.enabled = false;//switch off the main camera
			activeCUT = true;//Cutscene sets to TRUE
			_levelManager.SendMessage("CutCamScreenshot");
		}
		
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "Player")
		{
			camera.enabled = false;
			cam.enabled = true;
			activeCUT = false;
		}
	}
	
	void Update () {
		//If cutscene is TRUE, camera ruutine is active

		if (activeCUT == true)
		{
			// The camera only rotates to face the car and never changes position.
			transform.LookAt(car);//FOLLOW CAR
		}
	}
}
