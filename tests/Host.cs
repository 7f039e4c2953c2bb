using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the built example host as a process against the media server, started once for the tests.
/// </summary>
static class Host
{
	static readonly string root = Path.GetFullPath (Path.Combine (AppContext.BaseDirectory, "../../../.."));
	static readonly string config = new DirectoryInfo (AppContext.BaseDirectory).Parent.Name;
	static readonly StringBuilder serverLog = new StringBuilder ();
	public static readonly string Proxy;

	static Host ()
	{
		int port = FreePort ();
		Proxy = "http://127.0.0.1:" + port;
		Process server = Start ("stubs/MediaServer/MediaServer.dll", root, port.ToString ());
		// A local: the reader's thread may not touch this class's statics while this constructor runs.
		StringBuilder log = serverLog;
		server.OutputDataReceived += (sender, e) => { lock (log) log.AppendLine (e.Data); };
		server.Start ();
		server.BeginOutputReadLine ();
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill ();
		WaitForServer ("listening");
	}

	/// <summary>A port on this machine that nothing listens on.</summary>
	public static int FreePort ()
	{
		var listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop ();
		return port;
	}

	static Process Start (string dll, string dir, params string[] args)
	{
		string path = Path.Combine (root, Path.GetDirectoryName (dll), "bin", config, "net10.0", Path.GetFileName (dll));
		var process = new Process { StartInfo = new ProcessStartInfo ("dotnet", args.Prepend (path)) { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true } };
		process.StartInfo.Environment["http_proxy"] = Proxy;
		return process;
	}

	public static string ServerLog { get { lock (serverLog) return serverLog.ToString (); } }

	/// <summary>Waits until the server has printed text so many times in all.</summary>
	public static void WaitForServer (string text, int times = 1)
	{
		for (int i = 0; i < 100 && Count (ServerLog, text) < times; i++) Thread.Sleep (50);
		Assert.True (Count (ServerLog, text) >= times, "the server did not print " + text);
	}

	/// <summary>A working folder with no saved settings: a first launch.</summary>
	public static string Fresh () { return Directory.CreateTempSubdirectory ().FullName; }

	/// <summary>A working folder where the tutorial was done twice, the second time in VR.</summary>
	public static string Returning ()
	{
		string dir = Fresh ();
		File.WriteAllText (Path.Combine (dir, "PlayerPrefs.txt"), "launchCount=2\nisVrMode=1\n");
		return dir;
	}

	/// <summary>Runs the host on the commands, separated by ';', and returns what it printed.</summary>
	public static string Run (string dir, string commands)
	{
		using Process host = Start ("example/Example.dll", dir);
		host.Start ();
		host.StandardInput.Write (string.Join ("\n", commands.Split (';').Select (c => c.Trim ())) + "\n");
		host.StandardInput.Close ();
		string output = host.StandardOutput.ReadToEnd ();
		host.WaitForExit ();
		return output;
	}

	/// <summary>What each show printed, and what came after it up to the next show.</summary>
	public static string[] Shows (string output) { return output.Split ("> show").Skip (1).ToArray (); }

	public static int Count (string text, string part) { return text.Split (part).Length - 1; }
}
