// The device: starts the game, turns typed commands into the phone's input, runs frames and prints
// what the screen shows as it changes.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class Device
{
	readonly TextWriter output;
	string menu, hud, hint, toast;

	public Device(TextWriter output)
	{
		this.output = output;
		Player.Reset();
		Player.Log = output.WriteLine;
		Player.WebRoot = Path.Combine(AppContext.BaseDirectory, "web");
		GameScene.Register();
		Player.LoadScene(0);
	}

	/// <summary>frames N | click NAME | hold KEY | release KEY | tilt X Y Z</summary>
	public void Run(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			case "click":
				Click(words[1]);
				break;
			case "hold":
			case "release":
				Player.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[0] == "hold");
				break;
			case "tilt":
				Player.SetAcceleration(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])));
				break;
			default:
				output.WriteLine("unknown command: " + command);
				break;
		}
		Watch("hud", ref hud, MooHud.self == null || !MooHud.self.topText.gameObject.activeInHierarchy ? null : MooHud.self.topText.text);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Player.Frame();
			Show();
		}
	}

	/// <summary>The mouse pressed and released over the named object, at the screen point of its collider's centre.</summary>
	public void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null || target.collider == null)
		{
			output.WriteLine("nothing to click: " + name);
			return;
		}
		Vector3 point = MooCam.cam.WorldToScreenPoint(target.collider.bounds.center);
		Player.SetMouse(point, true);
		Frames(1);
		Player.SetMouse(point, false);
		Frames(1);
	}

	void Show()
	{
		Watch("menu", ref menu, MooManager.self == null || MooManager.self.currentMenu == null ? null : MooManager.self.getCurrentMenuName() + Texts(MooManager.self.currentMenu.transform));
		Watch("hint", ref hint, Instructor.self == null ? null : Instructor.self.instructorText.text);
		Watch("toast", ref toast, Persistent.self == null ? null : Persistent.self.toastText.text);
	}

	/// <summary>The texts that a menu shows, after its name.</summary>
	static string Texts(Transform t)
	{
		string all = string.Empty;
		foreach (Transform child in t)
		{
			TextMesh text = child.GetComponent<TextMesh>();
			if (!child.gameObject.activeSelf) continue;
			if (text != null && text.text != string.Empty) all += " | " + text.text;
			all += Texts(child);
		}
		return all;
	}

	void Watch(string what, ref string last, string now)
	{
		now = now == null ? string.Empty : Regex.Replace(now, "<.*?>", string.Empty).Replace("\n", " ");
		if (now == (last ?? string.Empty)) return;
		last = now;
		output.WriteLine("[" + what + "] " + now);
	}
}
