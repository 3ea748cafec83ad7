// Stand-in for the vehicle kit: the car's input switch, its drift reading (the sideways share of the
// Rigidbody's velocity) and the components the scripts only switch off.
using System;
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public bool readUserInput = true;
}

public class CarVisuals : MonoBehaviour
{
	public float drifting;

	void Update()
	{
		Vector3 v = GetComponent<Rigidbody>().velocity;
		drifting = v.magnitude > 0 ? Math.Abs(Vector3.Dot(v, transform.right)) / v.magnitude : 0;
	}
}

public class CarSettings : MonoBehaviour { }

public class CarDamage : MonoBehaviour { }

public class CarSound : MonoBehaviour { }

public class CarExternalInput : MonoBehaviour { }
