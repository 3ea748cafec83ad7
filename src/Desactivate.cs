using UnityEngine;

[System.Serializable]
public class Desactivate : MonoBehaviour {
	
	public GameObject[] Cars;
	
	private int CarX = 0;
	
	public void Awake () {
		   
		var p = Cars;
		for (var i = 0; i < p.Length; i++) {
		// Needs an Audio child found by the car's name, else this throws.
		GameObject.Find(p[i].name+"/Audio").SetActive(false);
		
		p[i].rigidbody.isKinematic = true;
		// Cars sit 7 units apart on negative x: 0, -7, -14.
		var r = -CarX*7;
		var t = p[i].transform.position;
		t.x = r;
		p[i].transform.position = t;
		
		p[i].GetComponent<CarControl>().enabled = false;
		p[i].GetComponent<CarSettings>().enabled = false;
		p[i].GetComponent<CarDamage>().enabled = false;
		p[i].GetComponent<CarVisuals>().enabled = false;
		p[i].GetComponent<CarSound>().enabled = false;
		p[i].GetComponent<CarExternalInput>().enabled = false;
		
		CarX++;    
		}
	}
}
