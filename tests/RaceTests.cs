// The race scene, from the start to the results, feeding and ads; and the race's rules.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Play
{
	static HorseController P => Horse(1);
	static GameData GD => GameData.instance;
	static float FinishX => GameObject.FindWithTag("Finish").transform.position.x;
	static float X(HorseController h) => h.transform.position.x;
	static Vector2 V(HorseController h) => h.GetComponent<Rigidbody2D>().velocity;
	static void Put(HorseController h, float x) { h.transform.position = new Vector3(x, h.transform.position.y, 0); }
	/// <summary>
	/// Finds tagged objects through their BoxCollider2D and sorts them left to right.
	/// </summary>
	static Transform[] Tagged(string tag) => Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.tag == tag).Select(c => c.transform).OrderBy(t => t.position.x).ToArray();
	/// <summary>
	/// Physics2D lets colliders meet only on one layer or on Default, so this picks the leftmost
	/// obstacle on the horse's own layer.
	/// </summary>
	static Transform Fence(HorseController h) => Tagged("Obstacle").First(t => t.gameObject.layer == h.gameObject.layer);
	static Button Btn(string name) => GameObject.Find(name).GetComponent<Button>();
	/// <summary>
	/// Counts log lines that start with the text, so a repeated report shows as a second line.
	/// </summary>
	int Count(string line) => log.ToString().Split('\n').Count(l => l.StartsWith(line));

	// The player's pony is set on the pickup of that kind that lies farthest from the others of its kind.
	static void Take(string tag)
	{
		Transform[] all = Tagged(tag);
		// Each pickup is scored by its distance to the nearest other pickup of its kind, or 99
		// when it is alone, and the highest score wins, so the pony touches only that one. Pickups
		// at 0, 2 and 10 score 2, 2 and 8, so 10 is chosen.
		Transform t = all.OrderByDescending(a => all.Where(b => b != a).Select(b => Mathf.Abs(b.position.x - a.position.x)).DefaultIfEmpty(99).Min()).First();
		Put(P, t.position.x);
		// Gives the physics a step to set off the trigger.
		Do("wait 0.05");
	}

	static void Dash(float x)
	{
		Put(P, x);
		// The pony enters from the left at 3 units a second, as a running pony would.
		P.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
	}

	// Rival 2 crosses the line first, then the player.
	static void Lose()
	{
		ToRace();
		Go();
		Put(Horse(2), FinishX - 0.8f);
		// Waits, for at most 40 quarter seconds, until rival 2 has a rank, so the player arrives
		// second.
		for (int i = 0; i < 40 && GD.horseRank[1] == 0; i++) Do("wait 0.25");
		Put(P, FinishX - 0.8f);
		RaceToEnd();
	}

	[Fact]
	public void StartRace()
	{
		ToRace();
		Assert.Equal("Level 1", GameObject.FindWithTag("Level").name);
		Assert.Equal("Player", P.tag);
		Assert.NotNull(P.GetComponent<PlayerHorseController>());
		// Pebble: speed, jump and energy level 1 over GameData's bases
		Assert.Equal(4 + 0.25f, P.forwardVelocityLimit);
		Assert.Equal(250 + 10f, P.jumpForce);
		Assert.Equal(20 + 3f, P.maxEnergy);
		Assert.NotNull(P.transform.Find("arrowPlayer"));
		for (int i = 2; i <= 5; i++)
		{
			Assert.NotNull(Horse(i).GetComponent<RivalHorseController>());
			Assert.Null(Horse(i).GetComponent<PlayerHorseController>());
		}
		// Records each distinct countdown text frame by frame, for up to 300 frames. Each frame it
		// checks that no horse takes input and no race music plays while the countdown shows.
		var seen = new List<string>();
		Do("tap StartButton");
		for (int f = 0; f < 300 && Shown("CountDownText"); f++)
		{
			if (seen.LastOrDefault() != Text("CountDownText")) seen.Add(Text("CountDownText"));
			Assert.DoesNotContain(Enumerable.Range(1, 5), i => Horse(i).inputEnabled);
			Assert.DoesNotContain("music: race", Program.Screen());
			Host.Frame(1f / 60);
		}
		// The texts are 3, 2, 1 and Go! in order; after that every horse takes input and the race
		// music starts.
		Assert.Equal(new[] { "3", "2", "1", "Go!" }, seen);
		Assert.All(Enumerable.Range(1, 5), i => Assert.True(Horse(i).inputEnabled));
		Assert.Contains("music: race", Program.Screen());
	}

	[Fact]
	public void Ride()
	{
		ToRace();
		Go();
		float x = X(P);
		Do("down Run Button", "wait 1.5");
		Assert.True(V(P).x > 1);
		Assert.True(int.Parse(Text("Velocity")) > 10);
		// After 1.5 s of running, the energy bar is expected to sit at least 2 below the maximum.
		Assert.InRange(GameObject.Find("Energy Bar").GetComponent<Slider>().value, 0, P.maxEnergy - 2);
		// The progress bar value is compared with x positions: it must be more than 1 past where
		// the pony started.
		Assert.True(GameObject.Find("Race Progress Bar").GetComponent<Slider>().value > x + 1);
		float y = P.transform.position.y;
		Do("tap Jump Button", "wait 0.1");
		Assert.True(P.transform.position.y > y + 0.1f);
		Do("wait 1", "tap Nitro Button");
		// The race began with one nitro, so one tap empties it and turns the button off.
		Assert.Equal("0", Text("Nitro Count"));
		Assert.False(Btn("Nitro Button").interactable);
		Assert.True(P.isNitroActive);
		// Nitro is expected to last between 2.9 and 3.1 s after the tap.
		Do("wait 2.9");
		Assert.True(P.isNitroActive);
		Do("wait 0.2");
		Assert.False(P.isNitroActive);
	}

	[Fact]
	public void Rules_EnergyAndNitro()
	{
		ToRace();
		Go();
		// Energy equal to one tap's cost is not enough: neither Run nor Jump moves the pony or
		// spends it. With 0.1 more, Run goes.
		P.currentEnergy = P.energyDepletionRatePerTap;
		P.Run();
		P.Jump();
		Assert.Equal(Vector2.zero, V(P));
		Assert.Equal(P.energyDepletionRatePerTap, P.currentEnergy);
		P.currentEnergy += 0.1f;
		P.Run();
		Assert.True(V(P).x > 0);
		// With no nitro left, activation does nothing and the count stays at 0.
		Object.FindObjectOfType<GameManager>().currentNitro = 0;
		P.GetComponent<PlayerHorseController>().ActivateNitro();
		Assert.False(P.isNitroActive);
		Assert.Equal(0, Object.FindObjectOfType<GameManager>().currentNitro);
	}

	[Fact]
	public void Rules_ObstacleStopsAndBlocksForASecond_NotWhenInvincible()
	{
		ToRace();
		Go();
		Transform fence = Fence(P);
		// The pony reaches the fence from 0.4 before it, at speed 3.
		Dash(fence.position.x - 0.4f);
		Do("down Run Button", "wait 0.1");
		Assert.Equal(Vector2.zero, V(P));
		// The pony is expected to be stopped and set 0.5 past the fence's centre, to three places.
		Assert.Equal(fence.position.x + 0.5f, X(P), 3);
		// The pony is still held at 0.95 s and moving again by 1.55 s, a block of about a second.
		Do("wait 0.85");
		Assert.Equal(Vector2.zero, V(P));
		Do("wait 0.6");
		Assert.True(V(P).x > 0);
		Take("Invincible");
		Assert.True(P.isInvincible);
		// Once invincible, the same approach is expected to pass the fence without losing speed.
		Dash(fence.position.x - 0.4f);
		Do("wait 0.2");
		Assert.True(V(P).x >= 3);
		Assert.True(X(P) > fence.position.x);
	}

	[Fact]
	public void Pickups()
	{
		PlayerPrefs.SetInt("Level2Unlocked", 1);
		// Both counters start at 9, so one pickup of each makes 10, and each achievement is
		// reported once.
		PlayerPrefs.SetInt("collectedCoin", 9);
		PlayerPrefs.SetInt("collectedNitro", 9);
		ToRace(2);
		Go();
		Take("Coin");
		Assert.Equal("1", Text("Coin"));
		Assert.Equal(10, PlayerPrefs.GetInt("collectedCoin"));
		Take("Nitro");
		// One nitro from the start plus the one picked up.
		Assert.Equal("2", Text("Nitro Count"));
		Take("Invincible");
		Assert.True(P.isInvincible);
		P.currentEnergy = 5;
		Take("Energy");
		// The energy pickup refills to the maximum, and the half second of running below is
		// expected to leave it full.
		Assert.Equal(P.maxEnergy, P.currentEnergy);
		Do("down Run Button", "wait 0.5", "up Run Button");
		Assert.True(V(P).x > 0);
		Assert.Equal(P.maxEnergy, P.currentEnergy);
		Assert.False(P.isNitroActive);
		// A booster turns nitro on without spending the count.
		Take("Booster");
		Assert.True(P.isNitroActive);
		Assert.Equal("2", Text("Nitro Count"));
		AchivementManager.instance.showAchievement();
		Assert.Equal(1, Count("Achievement Collect_10_coins: 100"));
		Assert.Equal(1, Count("Achievement Collect_10_Nitros: 100"));
	}

	[Fact]
	public void Rivals()
	{
		ToRace();
		Go();
		float[] x = Enumerable.Range(1, 5).Select(i => X(Horse(i))).ToArray(), y = Enumerable.Range(1, 5).Select(i => Horse(i).transform.position.y).ToArray();
		Do("wait 1");
		// Without input the player stays put, while each rival runs more than 0.5 and keeps its
		// height.
		Assert.Equal(x[0], X(P));
		for (int i = 2; i <= 5; i++)
		{
			Assert.True(X(Horse(i)) > x[i - 1] + 0.5f);
			Assert.Equal(y[i - 1], Horse(i).transform.position.y, 3);
		}
		HorseController r = Horse(3);
		// Rival 3, set 0.7 before its fence, is expected to be rising within 0.03 s.
		Put(r, Fence(r).position.x - 0.7f);
		Do("wait 0.03");
		Assert.True(r.transform.position.y > y[2] + 0.05f);
	}

	[Fact]
	public void Scrolling()
	{
		ToRace();
		// CenterLeft sits at the screen's left edge in world units, to four places.
		Assert.Equal(Camera.main.ScreenToWorldPoint(Vector2.zero).x, GameObject.Find("CenterLeft").transform.position.x, 4);
		float lx = GameObject.FindWithTag("Level").transform.position.x;
		// Invincibles lie at 8 - 2.5 + 12k in the level, shifted by up to rangeX / 2
		float[] jitter = Tagged("Invincible").Select(t => (t.position.x - lx + 0.5f) % 12 - 6).ToArray();
		// An unshifted pickup at lx + 5.5 gives (6 % 12) - 6 = 0, so each value is the shift. All
		// shifts must be within 0.3, and at least one must be nonzero.
		Assert.All(jitter, j => Assert.InRange(j, -0.3f, 0.3f));
		Assert.Contains(jitter, j => j != 0);
		Go();
		Transform cam = Camera.main.transform, layers = GameObject.Find("Layers").transform, sky = layers.Find("Sky"), trees = layers.Find("Trees");
		float sky0 = sky.position.x, trees0 = trees.position.x;
		Put(P, 5);
		Do("wait 0.05");
		// With the pony at 5, the camera is at 5, the sky has moved 4.5 (0.9 of it) and the trees
		// 1.5 (0.3 of it).
		Assert.Equal(5, cam.position.x, 3);
		Assert.Equal(sky0 + 5 * 0.9f, sky.position.x, 3);
		Assert.Equal(trees0 + 5 * 0.3f, trees.position.x, 3);
		// At 50 the first trees tile (20 wide, moving 0.3 of the camera) ends more than a screen width behind
		Put(P, 50);
		Do("wait 0.1");
		Assert.Equal(50, cam.position.x, 3);
		// The first trees tile is expected to be destroyed, so it compares equal to null.
		Assert.True(trees == null);
		foreach (string strip in new[] { "Sky", "Hills", "Trees" })
			Assert.Contains(layers.Cast<Transform>(), t => t.name == strip && t.position.x - 10 > 50);
		int tiles = layers.childCount;
		Object.FindObjectOfType<LevelGenerator>().ResetLevel();
		// ResetLevel adds one tile to each of the three strips.
		Assert.Equal(tiles + 3, layers.childCount);
	}

	[Fact]
	public void FinishAndResults()
	{
		PlayerPrefs.SetInt("horseExp1", 95);
		PlayerPrefs.SetInt("totalCoin", 100);
		PlayerPrefs.SetFloat("bestTime1", 999);
		ToRace();
		Go();
		Take("Coin");
		Put(P, FinishX - 0.8f);
		RaceToEnd();
		// Rivals are set 0.8, 1.1, 1.4 and 1.7 before the line, rival 2 closest, so they arrive
		// one after another.
		for (int i = 2; i <= 5; i++) Put(Horse(i), FinishX - 0.2f - 0.3f * i);
		// The results left and opened again before the rivals finish: their rows replace the player's
		Do("tap UIEquiipBtn", "tap equipBackButton");
		Do("wait 3");
		Transform rows = GameObject.Find("UIScorePanel").transform;
		Assert.Equal(5, rows.childCount);
		float last = 0;
		for (int i = 0; i < 5; i++)
		{
			Transform r = rows.GetChild(i);
			// Rows follow horseFinishQueue: row i shows rank i + 1, the horse's thumbnail, 10 - 2i
			// points (10, 8, 6, 4, 2) and a time no lower than the row above.
			int horse = GD.horseFinishQueue[i];
			Assert.Equal(i + 1, GD.horseRank[horse - 1]);
			Assert.Equal("rank" + (i + 1), r.Find("rankImage").GetComponent<Image>().sprite.name);
			Assert.Equal("thumb" + GD.horseType[horse - 1], r.Find("ponyThumbnail").GetComponent<Image>().sprite.name);
			Assert.Equal((10 - 2 * i).ToString(), r.Find("pointText").GetComponent<Text>().text);
			float t = float.Parse(r.Find("timeText").GetComponent<Text>().text);
			Assert.Equal(GD.horseRaceDuration[horse - 1], t, 1);
			Assert.True(t >= last);
			last = t;
		}
		Assert.Equal(1, GD.horseFinishQueue[0]);
		// One coin picked up and added to the 100 held makes 101.
		Assert.Equal("1", Text("resultLevelCoin"));
		Assert.Equal("101", Text("resultTotalCoin"));
		Assert.Equal(101, PlayerPrefs.GetInt("totalCoin"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
		Assert.Equal("Level 1 Completed", Text("textLevelCompleted"));
		// The best time before was 999, so this race's time replaces it.
		Assert.Equal(GD.horseRaceDuration[0], PlayerPrefs.GetFloat("bestTime1"));
		Assert.Equal("Your Best Time: " + GD.horseRaceDuration[0], Text("textBestTime"));
		Assert.Equal("Total Point: 10", Text("textTotalPoint"));
		// 95 + 50 experience crosses Pebble's 100 per level
		Assert.Equal("Pebble is Now Level 2", Text("textHorseLevel"));
		AchivementManager.instance.showLeaderBoard();
		AchivementManager.instance.showAchievement();
		// The leaderboard named 0 gets the 10 points, and the level 1 achievement is reported
		// once.
		Assert.Equal(1, Count("Leaderboard 0: 10"));
		Assert.Equal(1, Count("Achievement Clear_level_1: 100"));
	}

	[Fact]
	public void LevelBarAnimates()
	{
		PlayerPrefs.SetInt("horseExp1", 20);
		Win();
		Do("tap PonyLevelButton");
		RectTransform bar = GameObject.Find("ponylevelbarUpgrade").GetComponent<RectTransform>();
		float w = bar.sizeDelta.x;
		// 20 of 100 experience, three pixels a percent
		Assert.Equal(60, w);
		var widths = new HashSet<float>();
		for (int f = 0; f < 120; f++)
		{
			Host.Frame(1f / 60);
			Assert.True(bar.sizeDelta.x >= w);
			w = bar.sizeDelta.x;
			widths.Add(w);
		}
		// Win adds 50 experience, as in FinishAndResults: 70 of 100 at three pixels a percent is
		// 210. The bar reaches it in steps, never shrinking, through more than 10 widths; 70 is
		// still below 100, so the title stays Level 1.
		Assert.Equal(210, w);
		Assert.True(widths.Count > 10);
		Assert.Equal("Level 1", Text("PonyLevelTitleUpgrade"));
	}

	[Fact]
	public void AfterTheRace()
	{
		Lose();
		// After a loss no next level is offered; Play Again goes back to the title and removes
		// Game Manager.
		Assert.False(Shown("NextLevelButton"));
		Do("tap PlayAgainButton", "wait 0.1");
		Assert.True(Shown("UITitle"));
		Assert.False(Shown("Game Manager"));
		Win();
		float x = X(P);
		// Next Level is expected to stop the music and move the pony on, with the camera 3 ahead
		// of it, to one place.
		string s = Do("tap NextLevelButton", "wait 2");
		Assert.False(Shown("UIScore"));
		Assert.Contains("music: none", s);
		Assert.True(X(P) > x + 1);
		Assert.Equal(X(P) + 3, Camera.main.transform.position.x, 1);
		// The feed screen's button is expected to appear between 2 and 4.1 s after Next Level.
		Assert.False(Shown("FeedNextButton"));
		Do("wait 2.1");
		Assert.True(Shown("FeedNextButton"));
		Do("tap FeedNextButton", "wait 0.1");
		Assert.True(Shown("UITitle"));
		Assert.False(Shown("Game Manager"));
	}

	[Fact]
	public void PauseResumeBackQuit()
	{
		ToRace();
		Go();
		Do("down Run Button", "wait 0.5", "tap PauseButton");
		Assert.True(Shown("UIPause"));
		Assert.False(Shown("UIGamePlay"));
		float x = X(P);
		Do("wait 1");
		// While paused, the pony does not move.
		Assert.Equal(x, X(P));
		Do("tap ResumeButton", "wait 0.5");
		Assert.False(Shown("UIPause"));
		Assert.True(X(P) > x);
		// Escape on the pause screen is expected to return to play, as Resume does.
		Do("tap PauseButton", "key Escape");
		Assert.True(Shown("UIGamePlay"));
		Assert.False(Shown("UIPause"));
		Do("tap PauseButton", "tap QuitButton");
		// Quitting shows as Host.quit being set.
		Assert.True(Host.quit);
	}

	[Fact]
	public void StopAndRestart()
	{
		ToRace();
		Go();
		string s = Do("down Run Button", "wait 1", "tap PauseButton", "tap StopButton");
		Assert.DoesNotContain(Enumerable.Range(1, 5), i => Horse(i).inputEnabled);
		Assert.Contains("music: gameover", s);
		Do("tap RestartButton");
		// Restart puts horse 1 at -3.95 and each next horse 0.105 further on, so horse 5 is at
		// -3.53, stopped and waiting on a new countdown.
		for (int i = 1; i <= 5; i++) Assert.Equal(-3.95f + (i - 1) * 0.105f, X(Horse(i)), 3);
		Assert.Equal(0, V(P).x);
		Assert.True(Shown("CountDownText"));
		Assert.False(P.inputEnabled);
		s = Do("wait 3.6");
		Assert.True(P.inputEnabled);
		Assert.Contains("music: race", s);
		Do("wait 1");
		// One second after the countdown, the pony is expected past -3.5, ahead of its start at
		// -3.95.
		Assert.True(X(P) > -3.5f);
	}

	[Fact]
	public void LeaderboardAndAchievements_AfterALoss()
	{
		// A best time of 1 beats this race, so it must be kept.
		PlayerPrefs.SetFloat("bestTime1", 1);
		Lose();
		// Places follow arrival; experience and points go to the player alone; a worse time is not kept.
		Assert.Equal(new[] { 2, 1 }, GD.horseFinishQueue.Take(2));
		Assert.Equal(new[] { 2, 1 }, GD.horseRank.Take(2));
		// The player, in second place, gets 40 experience against 50 for a win; summing all nine
		// pony types shows no other pony gained any.
		Assert.Equal(40, Enumerable.Range(1, 9).Sum(t => PlayerPrefs.GetInt("horseExp" + t)));
		// Second place scores 8 points on the 10, 8, 6 ladder.
		Assert.Equal(8, PlayerPrefs.GetInt("totalRankScore"));
		Assert.Equal(1, PlayerPrefs.GetFloat("bestTime1"));
		// These two taps on the results are expected to show the leaderboard and the achievements.
		Do("tap UIScoreBtn", "tap UIAchievement");
		Assert.Equal(1, Count("Leaderboard 0: 8"));
		Assert.Equal(0, Count("Achievement Clear_level"));
	}

	[Fact]
	public void Ads()
	{
		Win();
		// The first race showed one AdMob interstitial.
		Assert.Equal(1, Count("AdMob interstitial shown"));
		Do("tap UIMoreGames", "tap NextLevelButton", "wait 4.1");
		// More Games shows once, and the feeding after Next Level shows one Chartboost
		// interstitial.
		Assert.Equal(1, Count("Chartboost More Games shown"));
		Assert.Equal(1, Count("Chartboost interstitial shown"));
		GameStateController gsc = Object.FindObjectOfType<GameStateController>();
		// Feedings 2 to 6: the sixth is the next after the first to show one
		for (int i = 0; i < 5; i++) gsc.showUIFeeding();
		Assert.Equal(2, Count("Chartboost interstitial shown"));
		Assert.Equal(0, Count("AdMob banner shown"));
		// playCounter and InterstitialShown at the race's start, and the interstitials shown so far
		foreach (var (played, shown, ads) in new[] { (6, 4, 2), (6, 5, 2), (7, 0, 2), (2, 0, 2) })
		{
			PlayerPrefs.SetInt("playCounter", played);
			PlayerPrefs.SetInt("InterstitialShown", shown);
			Object.FindObjectOfType<GameStateController>().goToGamePlay();
			Do("wait 0.6");
			// The count is expected to be 2 after each of these starts, so no start after the
			// first adds one.
			Assert.Equal(ads, Count("AdMob interstitial shown"));
		}
		// The banner and its panel are expected only once the countdown has run.
		Assert.False(Shown("AdsPanel"));
		Go();
		Assert.Equal(1, Count("AdMob banner shown"));
		Assert.True(Shown("AdsPanel"));
	}
}
