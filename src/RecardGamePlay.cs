using UnityEngine;

/// <summary>
/// This component has no behaviour, because Start is empty.
/// </summary>
public class RecardGamePlay : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
}
