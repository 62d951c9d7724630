// Starts the game as the example does, in a fresh state for each test, and feeds it typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game
{
	static Dictionary<FieldInfo, object> initial;
	public readonly StringWriter Out = new StringWriter();
	public readonly Device Device;
	public readonly string Prefs;

	/// <summary>A new user: no saved progress, the game's statics as at first load, unless prefs are given.</summary>
	public Game(string prefs = null, string webRoot = null)
	{
		ResetStatics();
		Prefs = prefs ?? Path.GetTempFileName();
		if (prefs == null) File.Delete(Prefs);
		Player.PrefsPath = Prefs;
		Device = new Device(Out);
		if (webRoot != null) Player.WebRoot = webRoot;
		Run("frames 20");
	}

	public Game Run(params string[] commands)
	{
		foreach (string c in commands) Device.Run(c);
		return this;
	}

	/// <summary>From the intro through the level select and plane select until the level plays.</summary>
	public Game Play(int level = 0, int plane = 0)
	{
		Run("click intro_play", "frames 20", "click level_" + level, "frames 3", "click plane_" + plane, "frames 30");
		Assert.True(LevelManager.playing);
		return this;
	}

	public string Menu { get { return MooManager.self.getCurrentMenuName(); } }
	public string Log { get { return Out.ToString(); } }
	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static string ExampleFile(string name)
	{
		return Path.Combine(AppContext.BaseDirectory, "../../../../example", name);
	}

	// The game keeps its state in statics, as Unity games do; each test starts from their first values.
	static void ResetStatics()
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(LevelManager).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(all))
					if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> kv in initial) kv.Key.SetValue(null, Copy(kv.Value));
	}
	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is IList && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}
