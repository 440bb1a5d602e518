// The host's part of a run: it starts the boot scene and carries out typed commands, one a line,
// as the player's clicks and keys and the physics' collisions would reach the scripts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Scene builders must be registered before Engine.Start builds the boot scene by its name;
	/// clearData reaches only the boot scene's GameState.
	/// </summary>
	public static void Start(bool clearData = false)
	{
		Scenes.Register(clearData);
		Engine.Start(Scenes.Boot);
		Console.WriteLine("started " + Scenes.Boot);
	}

	// The active object of that name, else a hidden one.
	public static GameObject Find(string name) => Engine.Objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();

	/// <summary>
	/// Invariant culture, so "0.5" is a half on any locale; text that isn't a number throws
	/// FormatException.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Do(string line)
	{
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		var target = a.Length > 1 ? Find(a[1]) : null;
		// Press, hit, send and set need a named object, and they stop here when there is none.
		if (a[0] is "press" or "hit" or "send" or "set" && target == null)
		{
			Console.WriteLine("no object " + (a.Length > 1 ? a[1] : ""));
			return;
		}
		switch (a[0])
		{
			case "press":
				var button = target.GetComponent<Button>();
				Console.WriteLine(button != null && Engine.Press(button) ? "pressed " + a[1] : a[1] + " is hidden or can't be pressed");
				// One frame after the click lets Start and Update run on whatever the click turned
				// on.
				Engine.Frame();
				break;
			case "key":
				// Any word after key is ignored; Escape shows in GetKeyDown during the one frame
				// below.
				Engine.PressKey(KeyCode.Escape);
				Engine.Frame();
				Console.WriteLine("pressed escape");
				break;
			case "wait":
				// Frames of 0.02 s, rounded: wait 1 runs 50 frames, wait 0.01 none.
				Engine.Run(Number(a[1]));
				Console.WriteLine("waited " + a[1] + " s");
				break;
			case "hit":
				Engine.Collide(target, Find(a[2]), Number(a[3]));
				Console.WriteLine(a[1] + " hit " + a[2] + " at " + a[3]);
				break;
			case "send":
				target.SendMessage(a[2], a.Length > 3 ? Number(a[3]) : (object)null);
				Console.WriteLine("sent " + a[2] + " to " + a[1]);
				break;
			case "set":
				foreach (var script in target.GetComponents<MonoBehaviour>())
					if (script.GetType().GetField(a[2]) is FieldInfo field) field.SetValue(script, Convert.ChangeType(Number(a[3]), field.FieldType));
				Console.WriteLine("set " + a[2] + " of " + a[1] + " to " + a[3]);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("commands: press NAME, key escape, wait SECONDS, hit A B SPEED, send NAME METHOD [NUMBER], set NAME FIELD NUMBER, show");
				break;
		}
	}

	static void Show()
	{
		var live = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
		var cameras = live.Where(g => g.GetComponent<Camera>() is Camera c && c.enabled).Select(g => g.name);
		Console.WriteLine("scene " + Application.loadedLevelName + ", skybox " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none") + ", cameras: " + string.Join(", ", cameras));
		foreach (var g in live)
		{
			var text = g.GetComponent<Text>();
			var image = g.GetComponent<Image>();
			var button = g.GetComponent<Button>();
			// Only active objects with a text, an image or a button are listed.
			if (text == null && image == null && button == null) continue;
			Console.WriteLine("  " + g.name + (text != null ? " \"" + text.text + "\"" : "") + (image != null ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "")
				+ (button != null ? button.interactable ? " [button]" : " [button, can't be pressed]" : ""));
		}
	}
}
