/*
 * On Awake, parks every car in Cars by muting its child "Audio" object, freezing its physics,
 * lining it up along x and disabling its driving components.
 */
using UnityEngine;

[System.Serializable]
public class Desactivate : MonoBehaviour {
	
	public GameObject[] Cars;
	
	private int CarX = 0;
	
	public void Awake () {
		   
		for (var i = 0; i < Cars.Length; i++) {
		GameObject.Find(Cars[i].name+"/Audio").SetActive(false);
		
		Cars[i].rigidbody.isKinematic = true;
		var t = Cars[i].transform.position;
		// Cars are spaced 7 units apart, so indices 0, 1 and 2 land at x 0, -7 and -14.
		t.x = -CarX*7;
		Cars[i].transform.position = t;
		
		Cars[i].GetComponent<CarControl>().enabled = false;
		Cars[i].GetComponent<CarSettings>().enabled = false;
		Cars[i].GetComponent<CarDamage>().enabled = false;
		Cars[i].GetComponent<CarVisuals>().enabled = false;
		Cars[i].GetComponent<CarSound>().enabled = false;
		Cars[i].GetComponent<CarExternalInput>().enabled = false;
		
		CarX++;    
		}
	}
}
