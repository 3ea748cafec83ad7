// The drift level, with the garage's line-up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class LevelTests
{
	/// <summary>
	/// The level counts this velocity as a fast drift. The (2, 0, 3) used below points the same way
	/// at a fifth of the speed and does not count.
	/// </summary>
	static readonly Vector3 Drift = new Vector3(10, 0, 15);

	[Fact]
	public void LevelSpawnsTheCarAndArmsItsCameras()
	{
		LevelManager level = Level();
		GameObject car = GameObject.Find("Car");
		// The car stands on one of the first three spawn points.
		Assert.Contains(Enumerable.Range(0, 3), i => Vector3.Distance(level.SpawnContainer.GetChild(i).position, car.transform.position) < 0.01f);
		Assert.False(level.CarScript.readUserInput);
		Assert.False(Get<Camera>("CutCam").enabled);
		Assert.Single(level.Musiques, m => m.enabled);
		Host.Step();
		// From its first frame, the follow camera tracks the car's CamTarget and sits behind the
		// car.
		Assert.Same(car.transform.Find("CamTarget"), Get<CarFollowCamera>("Camera").target);
		Assert.True(GameObject.Find("Camera").transform.position.z < car.transform.position.z);
		Assert.Equal(1, PlayerPrefs.GetInt("NbGamePlayed"));
		Assert.True(NoError());
	}

	[Fact]
	public void EveryFreqthGamePreloadsTheAdAndShowsItAfterTheDelay()
	{
		// Three games are preset, so this level is the fourth, which matches the server's Freq of
		// 4 and triggers the ad preload.
		LevelManager level = Level(true, () => GameManager.instance.NbGamePlayed = 3);
		Host.Step();
		Assert.Equal(1, Count("interstitial loaded"));
		level.ReplayLevel();
		Host.Run(2.4f);
		Assert.False(Logged("interstitial shown"));
		Host.Run(0.2f);
		// The ad appears between 2.4 s and 2.6 s after the replay, in line with the 2.5 s
		// DelayPub.
		Assert.True(Logged("interstitial shown"));
		level.ReplayLevel();
		Host.Step();
		Assert.NotSame(level, Get<LevelManager>("LevelManager"));
	}

	[Fact]
	public void CountdownZoomsEachNumberThenTheTimerRunsOut()
	{
		LevelManager level = Level();
		List<string> shown = new List<string>();
		float zoom = 0;
		// At 60 frames per second, 330 steps cover 5.5 s. Each new countdown text is recorded
		// once, and the largest zoom is kept.
		for (int i = 0; i < 330; i++)
		{
			Host.Step();
			if (level.chronoText.text != null && level.chronoText.gameObject.activeSelf && shown.LastOrDefault() != level.chronoText.text)
				shown.Add(level.chronoText.text);
			zoom = System.Math.Max(zoom, level.chronoText.transform.localScale.x);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO !" }, shown);
		Assert.InRange(zoom, 1.5f, 1.8f);
		Assert.True(level.Ctlr.Started);
		Host.Run(1);
		// Playing's default of 180 s shows as 02:59 after one second of play, in minutes and
		// seconds.
		Assert.Equal("02:59", level.TimeText.text);
		level.TimeLeft = 1;
		Host.Run(1);
		Assert.Equal("00:00", level.TimeText.text);
		// At zero the car brakes fully, and the end panel follows within half a second.
		Assert.Equal(1, level.Ctlr.brake);
		Host.Run(0.5f);
		Assert.True(level.EndGamePanel.gameObject.activeSelf);
	}

	[Fact]
	public void FastDriftScoresEachFrameAndLightsTheIndicator()
	{
		LevelManager level = Playing();
		level.CarBody.velocity = Drift;
		Host.Step();
		Host.Step();
		// Two steps first let the drift get under way.
		float score = level.Score;
		for (int i = 0; i < 10; i++)
			Host.Step();
		// Ten frames add 40 points, or 4 per frame of fast drift.
		Assert.Equal(score + 40, level.Score);
		Assert.Equal(level.Score + "", level.ScoreTxt.text);
		Assert.Equal(0.95f, level.PowerDriftIndicator.color.a);
		// At about 18.03 units per second, the 12 steps of 1/60 s cover at most 3.6 units.
		Assert.InRange(level.TotalDriftDistance, 3, 3.6f);
		level.CarBody.velocity = new Vector3(2, 0, 3);
		Host.Step();
		Host.Step();
		Assert.Equal(score + 40, level.Score);
		// Below drift speed, the indicator dims to 0.15 and the score stops rising.
		Assert.Equal(0.15f, level.PowerDriftIndicator.color.a);
		Assert.False(LevelManager.isDrifting);
	}

	[Fact]
	public void CrashCostsRoundedUpPointsNeverBelowZeroAndTheBonus()
	{
		LevelManager level = Playing(false, 1);
		level.Score = 200;
		level.Crash(2.01f);
		// The cost is 2.01 × 40 = 80.4, rounded up to 81, so 200 becomes 119.
		Assert.Equal("Crashed\n-81$", level.MessageTxt.text);
		Assert.Equal(119, level.Score);
		level.Crash(5);
		// The next cost of 200 exceeds the 119 left, and the score stops at 0 instead of going
		// negative.
		Assert.Equal(0, level.Score);
		Host.Run(5);
		// After a crash, the no-crash bonus is 0.
		Assert.Equal("NO CRASH BONUS  = 0 $", level.sp_CrashBonusTXT.text);
		Assert.Equal("Total Score = 0 $", level.sp_TotalScoreTXT.text);
	}

	[Fact]
	public void ResultsPayOutSaveAndPostTheScore()
	{
		LevelManager level = Playing(true, 1);
		level.Score = 800;
		level.TotalDriftDistance = 50.4f;
		Host.Run(8);
		// The total is 800 drift points plus 50.4 × 20 = 1008 for distance plus the 1500 bonus,
		// which gives 3308.
		Assert.Equal("Score : 3308", Get<TextMesh>("ScoreScreenshot").text);
		Assert.Equal("NO CRASH BONUS = 1500$", level.sp_CrashBonusTXT.text);
		Assert.Equal("Drift Points :800", level.sp_DriftPointTXT.text);
		Assert.Equal("Total Drift Distance * 20 = 1008$", level.sp_TotalDriftTXT.text);
		Assert.Equal("Total Score = 3308 $", level.sp_TotalScoreTXT.text);
		Assert.Equal(14, level.EndBT.localPosition.y);
		GameServicesLib.instance.showLeaderBoard();
		Assert.True(Logged("leaderboard drift_score: 3308"));
		// Home reuses the same data folder, so the saved cash and the game count are loaded back.
		Home(false, null, Application.persistentDataPath);
		Assert.Equal(3308, GameManager.instance.PlayerCash);
		Assert.Equal(1, GameManager.instance.NbGamePlayed);
	}

	[Fact]
	public void AfterTheLevelItsButtonsLoadTheirScenesSaveOnAnAdGame()
	{
		LevelManager level = Level();
		Host.Step();
		level.ReplayLevel();
		Host.Step();
		// Replay loads a fresh LevelManager. The assignment inside the assertion picks it up for
		// the steps that follow.
		Assert.NotSame(level, level = Get<LevelManager>("LevelManager"));
		Host.Step();
		level.GoToGarage();
		Host.Step();
		Assert.Equal("CarShop", Application.loadedLevelName);
		Load("Level");
		level = Get<LevelManager>("LevelManager");
		Host.Step();
		level.GoHome();
		Host.Run(1.2f);
		// 1.2 s after the first GoHome, the level is still loaded. Only the second call reaches
		// TempHome.
		Assert.Equal("Level", Application.loadedLevelName);
		level.GoHome();
		Host.Step();
		Assert.Equal("TempHome", Application.loadedLevelName);
		Assert.True(NoError());
	}

	[Fact]
	public void RespawnTakesTheNearestSpawnFirstOnATieAndItsDistanceOnlyWhileDrifting()
	{
		LevelManager level = Playing();
		FlipCar flip = Get<FlipCar>("FlipCar");
		level.TheCar.position = new Vector3(50, 0, 0);
		flip.RespawnCar();
		// The car at x = 50 lies midway between the spawns at 0 and 100. On the tie, the first
		// spawn, at the origin, wins.
		Assert.Equal(Vector3.zero, level.TheCar.position);
		// The car was not drifting, so the distance stays 0.
		Assert.Equal(0, level.TotalDriftDistance);
		level.CarBody.velocity = Drift;
		Host.Run(0.1f);
		float before = level.TotalDriftDistance;
		level.TheCar.position = new Vector3(90, 0, 0);
		flip.RespawnCar();
		Assert.Equal(new Vector3(100, 0, 0), level.TheCar.position);
		// While drifting, the 10-unit jump from x = 90 to the spawn at 100 is taken off the drift
		// distance.
		Assert.Equal(before - 10, level.TotalDriftDistance, 3);
	}

	[Fact]
	public void TrafficSpawnsAlongTheWayAndSwitchesOffWhenFar()
	{
		Level();
		Host.Step();
		SpawnAICAR spawner = Get<SpawnAICAR>("AIWay");
		List<GameObject> cars = Host.Objects.Where(g => g.name == "CivileCar_0(Clone)").ToList();
		Assert.Equal(spawner.MaxCar - 1, cars.Count);
		// The cars start at waypoints spaced by integer division of 20. With MaxCar 4, for
		// example, the step is 5 and the cars stand at waypoints 5, 10 and 15.
		int part = 20 / spawner.MaxCar;
		for (int k = 1; k < spawner.MaxCar; k++)
		{
			SmartAICar2_3 ai = cars[k - 1].GetComponent<SmartAICar2_3>();
			Assert.Same(spawner.transform, ai.MyWay);
			Assert.Equal(part * k, ai.currentWaypoint);
			Assert.Equal(spawner.transform.GetChild(part * k).position, cars[k - 1].transform.position);
		}
		Transform car = GameObject.Find("Car").transform;
		car.position = new Vector3(1000, 0, 0);
		Host.Step();
		// With the player 1000 units away, every traffic car is switched off. They come back once
		// the player returns.
		Assert.All(cars, c => Assert.False(c.activeSelf));
		car.position = Vector3.zero;
		Host.Step();
		Assert.All(cars, c => Assert.True(c.activeSelf));
	}

	[Fact]
	public void CutCameraTakesOverInItsZoneAndRewardsOnlyADrift()
	{
		LevelManager level = Playing();
		Camera cut = Get<Camera>("CutCam"), main = Get<Camera>("Camera");
		level.CarBody.velocity = Drift;
		Host.Run(0.1f);
		float score = level.Score;
		level.TheCar.position = new Vector3(0, 0, 30);
		Host.Step();
		Assert.True(cut.enabled && !main.enabled);
		// Entering the zone while drifting adds the 500 bonus plus that frame's 4 drift points,
		// 504 in all.
		Assert.Equal("Nice drift\n+500$", level.MessageTxt.text);
		Assert.Equal(score + 504, level.Score);
		// The cut camera is turned to face the car.
		Assert.True(Vector3.Dot(cut.transform.forward, (level.TheCar.position - cut.transform.position).normalized) > 0.99f);
		level.TheCar.position = new Vector3(0, 0, 100);
		Host.Step();
		Assert.True(main.enabled && !cut.enabled);
		level.CarBody.velocity = Vector3.zero;
		Host.Run(0.1f);
		score = level.Score;
		level.TheCar.position = new Vector3(0, 0, 30);
		Host.Step();
		Assert.True(cut.enabled);
		// Without a drift, the zone still switches cameras but pays nothing.
		Assert.Equal(score, level.Score);
	}

	[Fact]
	public void ControllerReadsTiltTouchOrAxesOnlyOnceStarted()
	{
		ControllerJS controller = Level().Ctlr;
		Host.SetAcceleration(new Vector3(0.4f, 0, 0));
		Host.Step();
		Assert.True(controller.ControlTilt.gameObject.activeSelf && !controller.ControlTouch.gameObject.activeSelf);
		controller.Accelerate(1);
		controller.Turn(1);
		Host.Step();
		// Before Started is set, accelerate and turn inputs are ignored.
		Assert.Equal(0, controller.vx + controller.vy);
		controller.Started = true;
		controller.Accelerate(1);
		Host.Step();
		Assert.Equal(1, controller.vy);
		// With tilt control on Android, a sideways tilt of 0.4 gives vx 0.6.
		Assert.Equal(0.6f, controller.vx, 4);
		controller.TiltControl = false;
		controller.vx = 0;
		controller.Turn(1);
		Host.Run(0.5f);
		// With touch steering, vx ramps up over time and is still between 0.1 and 0.4 after half a
		// second.
		Assert.InRange(controller.vx, 0.1f, 0.4f);
		controller.Turn(0);
		Host.Step();
		// Releasing the turn drops vx to 0 at once.
		Assert.Equal(0, controller.vx);
		Host.SetPlatform(RuntimePlatform.LinuxPlayer);
		Host.SetAxis("Horizontal", -1);
		Host.SetAxis("Vertical", 0.5f);
		Host.Step();
		// On a desktop platform, the Horizontal and Vertical axes are read directly.
		Assert.Equal(-1, controller.vx);
		Assert.Equal(0.5f, controller.vy);
		controller.StopCar();
		Assert.Equal(1, controller.brake);
		Assert.False(controller.ControlTilt.gameObject.activeSelf || controller.ControlTouch.gameObject.activeSelf);
		controller.Reset();
		Assert.Equal(0, controller.vx + controller.vy);
		controller.ForceJoystick = true;
		controller.ControlTouch.gameObject.SetActive(true);
		controller.Start();
		// With ForceJoystick set, Start hides the touch control.
		Assert.False(controller.ControlTouch.gameObject.activeSelf);
	}

	[Fact]
	public void GarageLinesTheCarsUpAndSwitchesThemOff()
	{
		Home();
		Load("CarShop");
		for (int i = 0; i < 3; i++)
		{
			GameObject car = GameObject.Find("ShopCar_" + i);
			// The shop cars stand 7 units apart along -x at z = 5. Each is kinematic, has its
			// Audio child removed and has its driving scripts switched off.
			Assert.Equal(new Vector3(-7 * i, 0, 5), car.transform.position);
			Assert.True(car.rigidbody.isKinematic);
			Assert.Null(GameObject.Find("ShopCar_" + i + "/Audio"));
			Assert.All(new[] { typeof(CarControl), typeof(CarSettings), typeof(CarDamage), typeof(CarVisuals), typeof(CarSound), typeof(CarExternalInput) },
				t => Assert.False(((Behaviour)car.GetComponent(t)).enabled));
		}
	}
}
