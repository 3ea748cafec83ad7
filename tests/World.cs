// Test helpers: a fresh world per test (the example's scenes, Android, a new data folder), the studio
// server stand-in started once for the run, and the log.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
	static readonly string Server = Url(true), Closed = Url(false);
	public static readonly List<string> Log = new List<string>();

	/// <summary>The studio server's address, or a port nothing listens on.</summary>
	static string Url(bool serve)
	{
		int port = FreePort();
		if (serve)
			StudioServer.Start(port);
		return "http://127.0.0.1:" + port;
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>A new world; online, the game's hosts reach the studio server, else a closed port.</summary>
	public static void Reset(bool online = false, string data = null)
	{
		Host.Reset();
		Scenes.Register();
		Host.SetPlatform(RuntimePlatform.Android);
		Host.SetDataPath(data ?? Path.Combine(Path.GetTempPath(), "drift-tests", Guid.NewGuid().ToString()));
		Environment.SetEnvironmentVariable("WWW_PROXY", online ? Server : Closed);
		OpenIABEventManager.billingSupportedEvent = null;
		OpenIABEventManager.purchaseSucceededEvent = null;
		OpenIABEventManager.purchaseFailedEvent = null;
		OpenIABEventManager.queryInventorySucceededEvent = null;
		OpenIABEventManager.queryInventoryFailedEvent = null;
		UnityEngine.Random.InitState(1);
		lock (StudioServer.Requests)
			StudioServer.Requests.Clear();
		Log.Clear();
		Application.logMessageReceived += (message, stack, type) => Log.Add((type == LogType.Error ? "ERROR " : "") + message);
	}

	/// <summary>TempHome started; setup runs before the first frame; then 5 s, past the services' start.</summary>
	public static GameServicesLib Home(bool online = false, Action setup = null, string data = null)
	{
		Reset(online, data);
		Host.Start("TempHome");
		setup?.Invoke();
		Host.Run(5);
		return GameServicesLib.instance;
	}

	/// <summary>Home, then the Level loaded (its Awake done, Start not yet).</summary>
	public static LevelManager Level(bool online = false, Action setup = null)
	{
		Home(online, setup);
		Load("Level");
		return Get<LevelManager>("LevelManager");
	}

	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Host.Step();
	}

	/// <summary>The level past its countdown, with the timer set to end after seconds.</summary>
	public static LevelManager Playing(bool online = false, int seconds = 180)
	{
		LevelManager level = Level(online);
		level.TimeLeft = seconds;
		Host.Run(5.5f);
		return level;
	}

	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static void Click(string button) => Get<Button>(button).onClick.Invoke();
	public static bool Logged(string text) => Log.Any(l => l.Contains(text));
	public static int Count(string text) => Log.Count(l => l.Contains(text));
	public static int PngWidth(byte[] png) => BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16));
	public static bool NoError() => !Logged("ERROR");

	public static bool Served(string text)
	{
		lock (StudioServer.Requests)
			return StudioServer.Requests.Any(r => r.Contains(text));
	}
}
