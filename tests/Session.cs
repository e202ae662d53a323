using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game as a player starts it: fresh statics, saves in a folder of the test's own,
// the scenes built by the start, and the typed commands sent through the engine stand-in.
public class Session
{
	public readonly string dir;
	StringWriter output = new StringWriter();
	int read;

	public Session(string dir = null)
	{
		this.dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
	}

	// Starts the game (or starts it again, as the next launch, with the same saves).
	public Session start(float seconds = 6f)
	{
		resetStatics();
		saves();
		PlayerPrefs.path = dir + "/playerprefs.txt";
		EngineHost.Output = output;
		// Without a leaderboard of the test's own, the requests go to a loopback port where nothing listens.
		if (Leaderboard.current == null)
			Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:" + Leaderboard.freePort() + "/");
		Launcher.load();
		EngineHost.Wait(seconds);
		return this;
	}

	// Points the game's saves at the session's folder.
	public void saves()
	{
		Saver.dirPath = dir + "/";
		Saver.userFilePath = dir + "/SlowUserData.sd";
		Saver.ghostFilePath = dir + "/SlowGhostData.sd";
	}

	// The game keeps its state in statics: each launch gets them back as they were before the first.
	static List<KeyValuePair<FieldInfo, object>> initial;

	static void resetStatics()
	{
		if (initial == null) {
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(Game).Assembly.GetTypes()) {
				if (t.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						initial.Add(new KeyValuePair<FieldInfo, object>(f, copy(f.GetValue(null))));
			}
		}
		foreach (var kv in initial)
			kv.Key.SetValue(null, copy(kv.Value));
	}

	static object copy(object v)
	{
		if (v == null || v is string || v is Delegate || v is UnityEngine.Object || v.GetType().IsValueType)
			return v;
		if (v is Array a)
			return a.Clone();
		if (v is System.Collections.ICollection)
			return Activator.CreateInstance(v.GetType(), v);
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
	}

	// Runs typed commands and returns what was printed meanwhile.
	public string run(params string[] commands)
	{
		foreach (string c in commands)
			EngineHost.Command(c);
		return fresh();
	}

	public string fresh()
	{
		string all = output.ToString();
		string s = all.Substring(read);
		read = all.Length;
		return s;
	}

	public string show()
	{
		fresh();
		return run("show");
	}

	// From the welcome menu into the first level, skipping the intro comic.
	public Session race()
	{
		run("press Return", "wait 1", "press Return", "wait 1", "press Return", "wait 1", "press Escape", "wait 2");
		return this;
	}

	// Holds the gas until the finish, and waits for the win window.
	public string drive(float seconds = 12f)
	{
		return run("hold UpArrow " + seconds, "wait 2");
	}

	// A field the game keeps from the tests (internal or private), read as it stands.
	public static T peek<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}
}

// The leaderboard stand-in on a free loopback port, as its own process; LEADERBOARD_URL points at it.
public class Leaderboard : IDisposable
{
	public static Leaderboard current;
	Process process;
	public readonly string url;

	public static int freePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public Leaderboard()
	{
		int port = freePort();
		url = "http://127.0.0.1:" + port + "/";
		string dll = Path.Combine(AppContext.BaseDirectory, "Leaderboard.dll");
		process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true });
		process.StandardOutput.ReadLine();
		Environment.SetEnvironmentVariable("LEADERBOARD_URL", url);
		current = this;
	}

	public void Dispose()
	{
		current = null;
		process.Kill();
		process.WaitForExit();
	}
}
