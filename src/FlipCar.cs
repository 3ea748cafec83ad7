/*
 * Moves the car to its nearest spawn point and sends the distance moved to the level manager.
 * Start collects the spawn points from SpawnZoneObj's children, replacing any list set in the
 * inspector, and RespawnCar then searches that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlipCar : MonoBehaviour {

	public GameObject 			SpawnZoneObj;
	public GameObject 			CarObj;
	public GameObject 			LevelManager;
	public List<Transform>		SpawnsPos = new List<Transform>();

	// Use this for initialization
	void Start () 
	{
		CarObj = GameObject.Find("Car");
		LevelManager = GameObject.Find ("LevelManager");
		SpawnsPos.Clear();
		for (int i = 0; i < SpawnZoneObj.transform.childCount; i++)
		{
			SpawnsPos.Add(SpawnZoneObj.transform.GetChild(i).transform);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RespawnCar()
	{
		if (CarObj == null) 
		{
			CarObj = GameObject.Find("Car");
		}
		if (LevelManager == null) 
		{
			LevelManager = GameObject.Find("LevelManager");
		}
		float minDist;
		int i = 0;
		int j = 0;

		// Needs at least one spawn point. The strict comparison keeps the earliest point on ties,
		// so distances 5, 3, 3 give j = 1 and minDist = 3.
		minDist = Vector3.Distance(CarObj.transform.position, SpawnsPos[0].position);
		foreach (Transform s in SpawnsPos)
		{
			if (minDist > Vector3.Distance(CarObj.transform.position, s.position))
			{
				minDist = Vector3.Distance(CarObj.transform.position, s.position);
				j = i;
			}
			i++;
		}
		CarObj.transform.position = SpawnsPos[j].position;
		CarObj.transform.rotation = SpawnsPos[j].rotation;
		LevelManager.SendMessage ("SubstractSpawnDriftDistance", minDist);
	}
}
