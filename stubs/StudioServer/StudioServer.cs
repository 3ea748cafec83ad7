// Stand-in for the studio's web server and the analytics collector, run on this machine; the game reaches
// it when WWW_PROXY points its fixed hosts here. It prints every request (host, path and query).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class StudioServer
{
	public static readonly List<string> Requests = new List<string>();

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 8087);
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://+:" + port + "/");
		listener.Start();
		Console.WriteLine("studio server on port " + port);
		new Thread(() =>
		{
			while (listener.IsListening)
				Answer(listener.GetContext());
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>/ answers ok; /adz/_call.php?game=N the line of games.txt for game N; the purchase log and
	/// the analytics hits an empty 200; a path naming a file under files/ that file; anything else 404.</summary>
	static void Answer(HttpListenerContext context)
	{
		Uri url = context.Request.Url;
		string seen = url.Host + url.PathAndQuery;
		Console.WriteLine(seen);
		lock (Requests)
			Requests.Add(seen);
		string file = Path.Combine(AppContext.BaseDirectory, "files", url.AbsolutePath.TrimStart('/'));
		byte[] body = url.AbsolutePath switch
		{
			"/" => Encoding.UTF8.GetBytes("ok"),
			"/adz/_call.php" => File.ReadLines(Path.Combine(AppContext.BaseDirectory, "games.txt"))
				.Where(l => l.Split("###")[0] == context.Request.QueryString["game"]).Select(Encoding.UTF8.GetBytes).FirstOrDefault(),
			"/statsgames/log.php" or "/collect" => new byte[0],
			_ => File.Exists(file) ? File.ReadAllBytes(file) : null
		};
		context.Response.StatusCode = body == null ? 404 : 200;
		context.Response.OutputStream.Write(body ?? new byte[0]);
		context.Response.Close();
	}
}
