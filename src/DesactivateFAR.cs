using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches off the AI cars farther than distance from the player's car, and on again when near.
/// </summary>
public class DesactivateFAR : MonoBehaviour
{
	public float distance = 150;
	private List<GameObject> cars = new List<GameObject>();
	private Transform player;

	public void AddCarToList(GameObject car)
	{
		cars.Add(car);
	}

	void Update()
	{
		if (player == null)
		{
			GameObject car = GameObject.Find("Car");
			if (car == null)
				return;
			player = car.transform;
		}
		foreach (GameObject car in cars)
			car.SetActive(Vector3.Distance(car.transform.position, player.position) <= distance);
	}
}
