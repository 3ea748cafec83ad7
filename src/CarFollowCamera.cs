using UnityEngine;

/// <summary>
/// The level's camera: stays behind and above the target it is given, looking at it.
/// </summary>
public class CarFollowCamera : MonoBehaviour
{
	public Transform target;
	public float distance = 6;
	public float height = 2.5f;

	public void SetTarget(Transform t)
	{
		target = t;
	}

	void LateUpdate()
	{
		if (target == null)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}
