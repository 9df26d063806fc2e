using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Acts as the engine: starts the game's boot scene (main camera and the Singleton) on its own
/// persistent data folder, and restarts it on the same folder.
/// </summary>
public static class TestGame
{
	public static string Boot(string dataPath = null, string profileXml = null)
	{
		EngineHost.Reset();
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		if (profileXml != null)
		{
			File.WriteAllText(Path.Combine(dataPath, "profile.xml"), profileXml);
		}
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Boot").AddComponent<Singleton>();
		return dataPath;
	}

	public static void Restart(string dataPath)
	{
		EngineHost.Quit();
		Boot(dataPath);
	}

	public static DataManager.ProfileDataManager.ProfileDataViewer Viewer
	{
		get { return Singleton.DataManager.ProfileManager.Viewer; }
	}

	public static DataManager.ProfileDataManager.ProfileDataWriter Writer
	{
		get { return Singleton.DataManager.ProfileManager.Writer; }
	}

	/// <summary>Runs frames in real time until the condition holds (at most five seconds).</summary>
	public static void RunUntil(Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++)
		{
			EngineHost.RunFrame();
			Thread.Sleep(10);
		}
	}
}

/// <summary>
/// A bundle server on this machine: every path answers with a zip bundle holding one blank clip
/// named after the path's last part plus "Theme" (so ".../music" holds "bonusTheme"), or 404 for
/// paths named in Missing.
/// </summary>
public sealed class BundleServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly string _previousServerUrl = EngineHost.ServerUrl;
	public string Missing = "";
	public int Requests;

	public BundleServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		_listener.Prefixes.Add(Url);
		_listener.Start();
		EngineHost.ServerUrl = Url;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Url { get; private set; }

	private void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			Interlocked.Increment(ref Requests);
			string name = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
			if (name == Missing)
			{
				context.Response.StatusCode = 404;
				context.Response.Close();
				continue;
			}
			var zip = new MemoryStream();
			using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (Stream entry = archive.CreateEntry("bonusTheme.wav").Open())
			{
				byte[] wav = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Music", "menuTheme.wav"));
				entry.Write(wav, 0, wav.Length);
			}
			byte[] body = zip.ToArray();
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		_listener.Stop();
		EngineHost.ServerUrl = _previousServerUrl;
	}
}
