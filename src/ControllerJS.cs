/*
 * Holds a car's steering (vx) and throttle (vy) values. Input comes from keyboard or joystick
 * axes, from device tilt on Android, or from Accelerate and Turn calls. Start picks which
 * on-screen control object is shown, and Update writes new values only while Started is true.
 */
using UnityEngine;

[System.Serializable]
public class ControllerJS : MonoBehaviour {
	public float vx = 0;
	private float vgoal;
	public float vy = 0;
	public float brake = 0.0f;
	public bool Accelerating = false;
	public bool forcemobile = false;
	public bool Started = false;
	
	public Transform ControlTilt;
	public Transform ControlTouch;
	public bool TiltControl;
	
	private float OldPos;
	
	public bool ForceJoystick;
	
	public float smoothTime = 1.2f;		// Blending time 
	private float vxVelocity;
	public void Reset () {
		vx = 0;
		vy = 0;
		Accelerating = false;
		forcemobile = false;
	}
	public void Start () { 
		// ForceJoystick hides both on-screen controls; otherwise exactly one of tilt or touch is
		// shown, chosen by TiltControl.
		if (ForceJoystick) {
			ControlTilt.gameObject.SetActive(false);
			ControlTouch.gameObject.SetActive(false);
		} else { 
			if (TiltControl == false) {
				ControlTilt.gameObject.SetActive(false);
				ControlTouch.gameObject.SetActive(true);
			} else {
				ControlTilt.gameObject.SetActive(true);
				ControlTouch.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Calls made before Started is true are dropped, not queued.
	/// </summary>
	public void Accelerate( float v ) {
		if (Started==true)
			vy = v;
	}
	
	public void Turn( float v) {
		if (Started==true)
			vgoal = v;
	}

	/// <summary>
	/// Sets brake to full and steering to zero and hides both controls, but leaves vy unchanged.
	/// </summary>
	public void StopCar() {
		brake = 1;
		vx = 0;
		ControlTilt.gameObject.SetActive(false);
		ControlTouch.gameObject.SetActive(false);
	}
	public void Update () {
			if ( Started==true ) {
					if ( ForceJoystick ) {
							vx = Input.GetAxis("Horizontal");
							vy = Input.GetAxis("Vertical");
					} else { 
							if (Application.platform == RuntimePlatform.Android) {
								// CONTROLLER
								if ( TiltControl ) {
									// Tilt steering scales the x acceleration by 1.5, so 0.4 gives
									// 0.6; vy is not set here and must come from Accelerate.
									vx = Input.acceleration.x*1.5f;
								} else { 
									// Releasing touch steering snaps vx to zero at once, while a
									// nonzero goal is eased toward over roughly smoothTime
									// seconds.
									if (vgoal == 0) {
											vx =0;
									} else {
										vx = Mathf.SmoothDamp (vx, vgoal, ref vxVelocity, smoothTime);
									}
								}
							} else { 
									vx = Input.GetAxis("Horizontal");
									vy = Input.GetAxis("Vertical");
							}
					}
			}
	}
}
