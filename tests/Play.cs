// Test helpers: each test starts the game afresh on GameScene, as example/ builds it, and plays it by commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	protected Play()
	{
		Program.Setup();
		Host.log = log;
		Host.LoadScene("GameScene");
		Host.Frame(1f / 60);
	}

	// No test may leave an exception in the engine's log, and the market goes back to unpaid.
	public void Dispose()
	{
		Soomla.Store.Market.paying = false;
		Assert.DoesNotContain("Exception", log.ToString());
	}

	protected static string Do(params string[] commands)
	{
		string screen = null;
		foreach (string c in commands) screen = Program.Do(c);
		return screen;
	}

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	protected static HorseController Horse(int n) { return GameObject.Find("horse number " + n).GetComponent<HorseController>(); }

	// From the title to the race scene of that level with that pony, before the countdown (Start comes back
	// 0.5 s after the first race's interstitial).
	protected static void ToRace(int level = 1, int pony = 1)
	{
		Do("wait 3.1", "tap PlayButton", "tap Level" + level, "tap Pony" + pony, "tap StartButtonPonyCarousel", "wait 0.6");
	}

	// The countdown; then the race's input is on.
	protected static void Go() { Do("tap StartButton", "wait 3.6"); }

	// A race the player wins: after the countdown its pony is set just before the finish line.
	protected static void Win(int level = 1, int pony = 1)
	{
		ToRace(level, pony);
		Go();
		Transform p = Horse(1).transform;
		p.position = new Vector3(GameObject.FindWithTag("Finish").transform.position.x - 0.8f, p.position.y, 0);
		RaceToEnd();
	}

	// Holds Run until the results show.
	protected static void RaceToEnd()
	{
		Do("down Run Button");
		for (int i = 0; i < 40 && !Shown("UIScore"); i++) Do("wait 1");
	}
}
