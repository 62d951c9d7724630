// The start: loads scene 0 and plays the typed commands from standard input, one a line.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Player.PrefsPath = Environment.GetEnvironmentVariable("PLANE_PREFS") ?? "playerprefs.txt";
		Device device = new Device(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
			device.Run(line);
		Player.Quit();
	}
}
