// Stands in for the game's web server: the version check and the master data tables, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public partial class GameServer
{
	HttpListener listener;
	Thread thread;
	readonly List<string> requests = new List<string>();

	/// <summary>Where the master tables are read from: GameServer/Data beside the program.</summary>
	public string DataFolder = Path.Combine(AppContext.BaseDirectory, "GameServer", "Data");

	/// <summary>The master data version that the version check announces and the table paths must name.</summary>
	public int MasterVersion = 1;

	public string BaseURL { get; private set; }

	/// <summary>The paths asked so far, in order.</summary>
	public List<string> Requests
	{
		get { lock (requests) { return new List<string>(requests); } }
	}

	/// <summary>Listens on 127.0.0.1 at the given port, or at a free one for 0; returns the base URL.</summary>
	public string Start(int port = 0)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		BaseURL = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(BaseURL);
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
		thread.Start();
		return BaseURL;
	}

	public void Stop()
	{
		if (listener == null) { return; }
		listener.Close();
		listener = null;
		thread.Join(1000);
	}

	void Serve()
	{
		var current = listener;
		while (current.IsListening)
		{
			HttpListenerContext context;
			try { context = current.GetContext(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Console.WriteLine("GameServer: " + e); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.TrimStart('/');
		string body;
		using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) { body = reader.ReadToEnd(); }
		lock (requests) { requests.Add(path); }

		string reply = null;
		lock (this)
		{
			if (path == "version") { reply = VersionReply(); }
			else if (path.StartsWith("master/")) { reply = MasterTable(path.Substring("master/".Length)); }
			else if (path.StartsWith("assetbundles/")) { HandleBundles(path.Substring("assetbundles/".Length), ref reply); }
			else { HandleApi(path, body, ref reply); }
		}

		var response = context.Response;
		response.StatusCode = reply == null ? 404 : 200;
		byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
		response.ContentType = "application/json";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	/// <summary>The API paths; each sets reply to its JSON answer, or leaves it null for 404.</summary>
	partial void HandleApi(string path, string body, ref string reply);

	string VersionReply()
	{
		return "{\"state\":1,\"end_point\":\"" + BaseURL + "\",\"master\":\"" + BaseURL + "master/\",\"asset\":\"" + BaseURL
			+ "assetbundles/\",\"maintenance\":false,\"master_version\":" + MasterVersion + "}";
	}

	/// <summary>"{version}/{table}.json": the table's file, only for the current master version.</summary>
	string MasterTable(string path)
	{
		string[] parts = path.Split('/');
		if (parts.Length != 2 || parts[0] != MasterVersion.ToString() || !parts[1].EndsWith(".json")) { return null; }
		string file = Path.Combine(DataFolder, Path.GetFileName(parts[1]));
		return File.Exists(file) ? File.ReadAllText(file) : null;
	}
}
