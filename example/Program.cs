// Does the host's part that the Unity player would do: the frame loop, the input commands and the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// One frame at 60 frames per second. Every command except wait acts first and then advances
	/// the game by exactly this one frame, so the screen it returns already shows the command's
	/// effect.
	/// </summary>
	const float FrameTime = 1f / 60;

	// Held buttons (the race's Run Button): what pressing and letting go do.
	static readonly Dictionary<GameObject, UnityAction[]> held = new Dictionary<GameObject, UnityAction[]>();

	static void Main()
	{
		// Setup resets the host and registers layers, prefabs and scenes, so it has to come before
		// LoadScene can build GameScene. One frame then runs before the first screen is printed.
		Setup();
		Host.UsePrefsFile("progress.prefs");
		Host.log = Console.Error;
		Host.LoadScene("GameScene");
		Host.Frame(FrameTime);
		Console.WriteLine(Screen());
		string line;
		// The loop ends when the game quits or input runs out. Blank lines and lines starting with
		// # are skipped, each command is echoed after "> ", and an exception goes to stderr
		// without ending the loop.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Console.WriteLine(Do(line)); }
			catch (Exception e) { Console.Error.WriteLine("error: " + e); }
		}
		// Player prefs are saved once, after the loop ends, whichever way it ended.
		PlayerPrefs.Save();
	}

	public static void Setup()
	{
		Host.Reset();
		// Setup can run again, so buttons held from an earlier run are dropped along with the rest
		// of the host state. The layers "Horse 1" to "Horse 5" are the names Prefabs.Box looks up
		// for each lane's floor and fences.
		held.Clear();
		for (int i = 1; i <= 5; i++) Host.AddLayer("Horse " + i);
		Prefabs.Register();
		Host.AddScene("GameScene", Scenes.GameScene);
		Host.AddScene("GamePlayScene", Scenes.GamePlayScene);
	}

	internal static void Hold(GameObject button, UnityAction down, UnityAction up)
	{
		// Entry 0 runs on "down" and entry 1 on "up". Registering the same button again replaces
		// its pair.
		held[button] = new[] { down, up };
	}

	public static string Do(string command)
	{
		string c = command.Trim();
		// The verb runs up to the first space, and the rest, trimmed, is the argument: "tap
		// PlayButton" gives verb "tap" and argument "PlayButton".
		int sp = c.IndexOf(' ');
		string verb = sp < 0 ? c : c.Substring(0, sp);
		string arg = sp < 0 ? "" : c.Substring(sp + 1).Trim();
		switch (verb)
		{
			case "tap":
				Button b = null;
				// Among buttons with this name, the first found is kept unless a later one is
				// interactable. So the last interactable one wins, and a disabled one is chosen
				// only when no match is interactable.
				foreach (Button x in Object.FindObjectsOfType<Button>())
					if (x.name == arg && (b == null || x.interactable)) b = x;
				if (b == null) return "no button " + arg + " on screen";
				if (!b.interactable) return "button " + arg + " is not interactable";
				b.onClick.Invoke();
				break;
			case "down":
			case "up":
				GameObject h = null;
				foreach (GameObject g in held.Keys)
					if (g && g.activeInHierarchy && g.name == arg) h = g;
				if (h == null) return "no button " + arg + " on screen";
				held[h][verb == "down" ? 0 : 1]();
				break;
			case "wait":
				float s;
				// The seconds are parsed with the invariant culture, so "2.5" always works. Wait
				// returns its screen directly, without the extra frame the other commands add.
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s) || s < 0) return "wait needs seconds, e.g. wait 2.5";
				Host.Wait(s);
				return Screen();
			case "key":
				KeyCode k;
				// The name must match a KeyCode member, such as "Escape".
				if (!Enum.TryParse(arg, out k)) return "no key " + arg;
				Host.PressKey(k);
				break;
			default:
				return "unknown command: " + c + " (tap NAME, down NAME, up NAME, wait SECONDS, key Escape)";
		}
		Host.Frame(FrameTime);
		return Screen();
	}

	public static string Screen()
	{
		// The screen lists texts, then sliders, then buttons, then images with sprites, then the
		// race, then the music.
		var sb = new StringBuilder();
		foreach (Text t in Object.FindObjectsOfType<Text>())
			sb.Append(t.name).Append(": ").AppendLine((t.text ?? "").Replace("\n", " / "));
		foreach (Slider s in Object.FindObjectsOfType<Slider>())
			sb.Append(s.name).Append(": ").Append(Num(s.value)).Append(" of ").Append(Num(s.minValue)).Append("..").AppendLine(Num(s.maxValue));
		foreach (Button b in Object.FindObjectsOfType<Button>())
			sb.Append('[').Append(b.name).AppendLine(b.interactable ? "]" : "] (disabled)");
		foreach (Image i in Object.FindObjectsOfType<Image>())
		{
			if (i.sprite == null) continue;
			sb.Append(i.name).Append(" <").Append(i.sprite.name).Append('>');
			Vector2 size = i.GetComponent<RectTransform>().sizeDelta;
			// Width is printed only when the RectTransform has a nonzero sizeDelta, as the
			// 300-wide level bars do.
			sb.AppendLine(size != Vector2.zero ? " width " + Num(size.x) : "");
		}
		// The race: the camera, then each pony where it is and the accessories (objects made from accessories/ prefabs) under it.
		if (Object.FindObjectOfType<GameManager>() != null && Camera.main != null)
		{
			sb.Append("camera at x ").AppendLine(Num(Camera.main.transform.position.x));
			var horses = new List<HorseController>(Object.FindObjectsOfType<HorseController>());
			// Sorting by name keeps the output order the same whatever order the find returns.
			horses.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			foreach (HorseController h in horses)
			{
				Vector3 p = h.transform.position;
				SpriteRenderer r = h.GetComponent<SpriteRenderer>();
				sb.Append(h.name).Append(" <").Append(r != null && r.sprite != null ? r.sprite.name : "").Append("> at (")
					.Append(Num(p.x)).Append(", ").Append(Num(p.y)).Append(')');
				var worn = new List<string>();
				// A child counts as worn when an accessories/ prefab exists with its exact name.
				GameObjectUtil.IterateChildren(h.gameObject, c => { if (Resources.Load("accessories/" + c.name) != null) worn.Add(c.name); }, true);
				sb.AppendLine(worn.Count == 0 ? "" : " wearing " + string.Join(", ", worn));
			}
		}
		// Every BGM source playing (the game can leave two on: menu and game over).
		var music = new List<string>();
		foreach (MusicManager m in Object.FindObjectsOfType<MusicManager>())
			foreach (AudioSource a in new[] { m.BGMmenu, m.BGMPlay, m.BGMLose })
				if (a != null && a.isPlaying) music.Add(a.clip != null ? a.clip.name : a.name);
		sb.Append("music: ").Append(music.Count == 0 ? "none" : string.Join(", ", music));
		return sb.ToString();
	}

	static string Num(float v)
	{
		// Rounds to two decimals with the invariant culture: 3.14159 prints "3.14" and 2.5 prints
		// "2.5".
		return Math.Round(v, 2).ToString(CultureInfo.InvariantCulture);
	}
}
