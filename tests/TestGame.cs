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
		BlockCurtain.Shown.Clear();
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
/// A server on this machine for the addresses the game names (EngineHost.ServerUrl points there
/// while it runs). By default every bundle path answers with a zip bundle holding the blank clip
/// "bonusTheme", and the what's-new image is not there.
/// </summary>
public sealed class LocalServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly string _previousServerUrl = EngineHost.ServerUrl;
	private readonly Action<HttpListenerContext> _respond;
	public readonly System.Collections.Generic.List<string> Paths = new System.Collections.Generic.List<string>();

	public LocalServer(Action<HttpListenerContext> respond = null)
	{
		_respond = respond ?? RespondWithBundle;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://127.0.0.1:" + port + "/";
		_listener.Prefixes.Add(url);
		_listener.Start();
		EngineHost.ServerUrl = url;
		new Thread(Serve) { IsBackground = true }.Start();
	}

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
			lock (Paths) Paths.Add(context.Request.Url.AbsolutePath);
			try
			{
				_respond(context);
				context.Response.Close();
			}
			catch (Exception)
			{
				// The server was stopped while answering.
			}
		}
	}

	public static void Send(HttpListenerContext context, byte[] body)
	{
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	private static void RespondWithBundle(HttpListenerContext context)
	{
		if (context.Request.Url.AbsolutePath.StartsWith("/whatsnew"))
		{
			context.Response.StatusCode = 404;
			return;
		}
		var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		using (Stream entry = archive.CreateEntry("bonusTheme.wav").Open())
		{
			byte[] wav = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Music", "menuTheme.wav"));
			entry.Write(wav, 0, wav.Length);
		}
		Send(context, zip.ToArray());
	}

	public void Dispose()
	{
		_listener.Stop();
		EngineHost.ServerUrl = _previousServerUrl;
	}
}
