// Stand-in for the AI kit's car: after AwakeD it drives to the child currentWaypoint of MyWay, then on to
// the next, wrapping round.
using UnityEngine;

public class SmartAICar2_3 : MonoBehaviour
{
	public Transform MyWay;
	public int currentWaypoint;
	public float speed = 10;
	Transform target;

	public void AwakeD() => target = MyWay.GetChild(currentWaypoint);

	void Update()
	{
		if (target == null)
			return;
		Vector3 toTarget = target.position - transform.position;
		float step = speed * Time.deltaTime;
		if (toTarget.magnitude > step)
			transform.position += toTarget.normalized * step;
		else
		{
			transform.position = target.position;
			currentWaypoint = (currentWaypoint + 1) % MyWay.childCount;
			target = MyWay.GetChild(currentWaypoint);
		}
		transform.LookAt(target);
	}
}
