/*
 * On start, picks a random car count and spawns AI cars from Resources along this object's child
 * waypoints, registering each with the IaManager's DesactivateFAR.
 */
using UnityEngine;

public class SpawnAICAR : MonoBehaviour {

		public int MaxCar;
		private int CarsSpawned;
		public int NumCars = 1;
		public int MaxCarToSpawn =10;
		private GameObject MyCar;
		public SmartAICar2_3 AiScript;
		public DesactivateFAR _desactivate;

		
		// Use this for initialization
		void Start () {
		
			// The upper bound is exclusive, so with MaxCarToSpawn at 10 MaxCar falls between 4 and
			// 9.
			MaxCar = Random.Range(4, MaxCarToSpawn);
			_desactivate = GameObject.Find("IaManager").GetComponent<DesactivateFAR>();

			for ( int i=0;i<MaxCar;i++)
			{
				SpawnCar();
			}
		
		}
	
		GameObject[] Cars;

		public void SpawnCar () {





            CarsSpawned++;
            // Children are split into equal segments: 20 children and MaxCar 5 give Part 4, so car
            // 2 starts at child 8 facing child 9.
            int Part = Mathf.FloorToInt(transform.childCount / MaxCar);


            // The counter rises before this check, so with MaxCar 5 only calls one to four spawn a
            // car.
            if (MaxCar > CarsSpawned)
            {
                int RandomCar = Random.Range(0, NumCars);
                MyCar = Instantiate(Resources.Load("CivileCars/CivileCar_" + RandomCar, typeof(GameObject))) as GameObject;
                Transform MyChild = transform.GetChild(Part * CarsSpawned);
                MyCar.transform.position = MyChild.position;
                MyCar.transform.LookAt(transform.GetChild(Part * CarsSpawned + 1));
                AiScript = MyCar.GetComponent<SmartAICar2_3>();
                AiScript.MyWay = transform;
                // The script is set up while disabled, and AwakeD runs only after MyWay and
                // currentWaypoint are set.
                AiScript.enabled = false;
                AiScript.currentWaypoint = Part * CarsSpawned;
                AiScript.AwakeD();
                AiScript.enabled = true;

                _desactivate.AddCarToList(MyCar);



            }
		}

		

	

}
