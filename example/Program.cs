// The start: `example [scene] [seconds]`. TempHome starts first, as the built game does; the named scene,
// if another, is loaded once the home screen has settled, then frames run for the given seconds. The
// screen stand-in prints what the UI shows whenever it changes, looked at every tenth of a second.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

	public static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "TempHome";
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10;
		Host.SetPlatform(RuntimePlatform.Android);
		Scenes.Register();
		Host.Start("TempHome");
		if (scene != "TempHome")
		{
			Run(5);
			Application.LoadLevel(scene);
		}
		Run(seconds);
	}

	static void Run(float seconds)
	{
		for (float end = Time.time + seconds; Time.time < end;)
		{
			Host.Run(0.1f);
			Show();
		}
	}

	static void Show()
	{
		foreach (GameObject g in Host.Objects)
		{
			Canvas canvas = g.GetComponent<Canvas>();
			CanvasRenderer fade = g.GetComponent<CanvasRenderer>();
			string now = canvas != null ? (canvas.enabled ? "shown" : "hidden")
				: g.GetComponent<Text>() != null ? g.GetComponent<Text>().text
				: g.GetComponent<TextMesh>() != null ? g.GetComponent<TextMesh>().text
				: fade != null ? "alpha " + fade.GetAlpha().ToString("F1", CultureInfo.InvariantCulture)
				: g.GetComponent<LogoAnim>() != null ? "scale " + g.transform.localScale : null;
			if (now != null && (!shown.TryGetValue(g, out string was) || was != now))
				Console.WriteLine("[screen] " + g.name + ": " + (shown[g] = now).Replace("\n", " "));
		}
	}
}
