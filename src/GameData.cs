/*
 * Holds the pony tables, accessory prices, coin packs and the current race's choices and results
 * in one component that persists across scenes. Coins, experience, best times and rank score are
 * kept in PlayerPrefs instead. Awake keeps the first copy and works out the player's pony level
 * from its saved experience, and setPlayerHorse works it out again. As each horse finishes,
 * setHorseRank records its place and setHorseDuration its time, while resetHorseRannk clears these
 * and the arrival count before a race.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour {

	private static GameData _instance;

	// Pony types are numbered 1 to 9; every per-type list is indexed by type - 1.
	public string[] horseName = {"Pebble", "Clover", "Creampuff", "Chocspot", "Fierydance", "Sprinter", "Stronghold", "Landrunner", "Othello"};
	/// <summary>
	/// The first two pony types cost nothing.
	/// </summary>
	public int[] horsePrice = {0, 0, 150, 300, 450, 600, 800, 1000, 1500};
	public int[] horseSpeedLevel = {1, 1, 2, 3, 3, 5, 3, 4, 5};
	public int[] horseJumpLevel = {1, 2, 2, 2, 3, 2, 3, 4, 5};
	public int[] horseEnergyLevel = {1, 1, 2, 2, 3, 3, 5, 4, 5};
	public int[] horseExpPerLevel = {100, 100, 120, 140, 160, 180, 200, 220, 250};

	public float horseBaseAcceleration = 0.5f;
	public float horseIncAccelerationPerLevel = 0.05f;
	public float horseBaseTopSpeed = 4f;
	public float horseIncSpeedPerLevel = 0.25f;
	public float horseBaseJumpForce = 250f;
	public float horseIncJumpPerLevel = 10f;
	public float horseBaseMaxEnergy = 20f;
	public float horseIncMaxEnergyPerLevel = 3f;

	// In GameManager.attachAccessories' index order: jetpack, clown, hat, boots, bell, saddle, tail
	// ribbon, feather, unicorn horn, shoes, ribbon, special saddle, second tail ribbon.
	public List<int> horseAccesorriesPrice = new List<int> {200, 50, 60, 80, 40, 100, 30, 40, 150, 80, 30, 200, 30};
	public List<Sprite> horseAccessoriesSpriteBig = new List<Sprite>();
	public List<int> coinPackNominalList = new List<int> {100, 225, 500, 750, 2500};

	public int level = 1;
	public int horseLevel = 1;
	// Per horse number - 1; horseType[0] is the player's pony.
	public int[] horseType = {1, 1, 1, 1, 1};
	public int[] horseRank = new int[5];
	public int[] horseFinishQueue = new int[5];
	public float[] horseRaceDuration = new float[5];
	/// <summary>
	/// Counts the horses that have finished since the last reset, so the next finisher's place is
	/// arrivals + 1.
	/// </summary>
	private int arrivals;

	public static GameData instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<GameData>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (this != _instance) {
			Destroy(gameObject);
			return;
		}
		updateHorseLevel();
	}

	public void setMapLevel (int lvl) {
		level = lvl;
	}

	public void setPlayerHorse (int type) {
		horseType[0] = type;
		updateHorseLevel();
	}

	public int getPlayerHorseType () {
		return horseType[0];
	}

	public string getPlayerHorseName () {
		return horseName[horseType[0] - 1];
	}

	public int getRandomHorseType (int horse) {
		// Random.Range with int bounds excludes the maximum, so types 1 to 9 are drawn.
		horseType[horse - 1] = Random.Range(1, 10);
		return horseType[horse - 1];
	}

	void updateHorseLevel () {
		horseLevel = getHorseLevel(horseType[0], getHorseExperiencPoint(horseType[0]));
	}

	public int getHorseExperiencPoint (int type) {
		return PlayerPrefs.GetInt("horseExp" + type, 0);
	}

	void addExperience (int type, int exp) {
		PlayerPrefs.SetInt("horseExp" + type, getHorseExperiencPoint(type) + exp);
		if (type == horseType[0]) {
			updateHorseLevel();
		}
	}

	public int getHorseLevel (int type, int exp) {
		// Type 1 needs 100 points per level, so 250 points give 1 + 250 / 100 = level 3.
		return 1 + exp / horseExpPerLevel[type - 1];
	}

	// x: level, y: percent (0 to 100) of the way to the next level.
	public Vector2 getHorseLevelAndRemainingPercentage (int type, int exp) {
		int perLevel = horseExpPerLevel[type - 1];
		// For type 3 at 120 points per level, 300 points give level 3 and (300 % 120) * 100 / 120
		// = 50 percent.
		return new Vector2(getHorseLevel(type, exp), (exp % perLevel) * 100f / perLevel);
	}

	// [speed, jump, energy]: the type's base levels, each raised by its level - 1.
	public List<int> getCurrentSpeedJumpEnergyLevel (int type) {
		// Reads the saved experience of the given type rather than the horseLevel field, so it
		// works for any pony, not just the player's.
		int up = getHorseLevel(type, getHorseExperiencPoint(type)) - 1;
		return new List<int> {horseSpeedLevel[type - 1] + up, horseJumpLevel[type - 1] + up, horseEnergyLevel[type - 1] + up};
	}

	public int getHorsePrice (int type) {
		return horsePrice[type - 1];
	}

	public int getTotalCoin () {
		return PlayerPrefs.GetInt("totalCoin", 0);
	}

	public void getFreeCoin (int coin) {
		PlayerPrefs.SetInt("totalCoin", getTotalCoin() + coin);
	}

	public void getPurchaseCoin (int coin) {
		PlayerPrefs.SetInt("totalCoin", getTotalCoin() + coin);
		// Unlike free coins, purchased coins are saved to disk at once.
		PlayerPrefs.Save();
	}

	public bool consumeCoin (int coin) {
		int total = getTotalCoin();
		// Asking for more than the total changes nothing and returns false.
		if (total < coin) {
			return false;
		}
		PlayerPrefs.SetInt("totalCoin", total - coin);
		return true;
	}

	public void resetHorseRannk () {
		horseRank = new int[5];
		horseFinishQueue = new int[5];
		horseRaceDuration = new float[5];
		arrivals = 0;
	}

	// "horse number N" -> N.
	int horseNumber (HorseController horse) {
		// Takes the text after the last space: "horse number 3" gives 3.
		return int.Parse(horse.name.Substring(horse.name.LastIndexOf(' ') + 1));
	}

	public void setHorseDuration (HorseController horse) {
		int n = horseNumber(horse);
		float duration = horse.getRaceDuration();
		horseRaceDuration[n - 1] = duration;
		if (n == 1) {
			float best = getBestTime(level);
			// A stored best of 0 means none yet, so the first finish on a level is always saved.
			if (best == 0 || duration < best) {
				PlayerPrefs.SetFloat("bestTime" + level, duration);
			}
		}
	}

	public void setHorseRank (HorseController horse) {
		int n = horseNumber(horse);
		// The first finisher gets place 1. The queue lists horse numbers by place, and horseRank
		// gives each horse its place.
		int place = ++arrivals;
		horseFinishQueue[place - 1] = n;
		horseRank[n - 1] = place;
		if (n == 1) {
			// The player gets (6 - place) * 10 experience and (6 - place) * 2 rank score: 50 and
			// 10 for first place, 10 and 2 for fifth.
			addExperience(horseType[0], (6 - place) * 10);
			PlayerPrefs.SetInt("totalRankScore", getTotalRankScore() + (6 - place) * 2);
		}
	}

	public float getBestTime (int lvl) {
		return PlayerPrefs.GetFloat("bestTime" + lvl, 0f);
	}

	public int getTotalRankScore () {
		return PlayerPrefs.GetInt("totalRankScore", 0);
	}

	public float Round (float value, int digits) {
		// Rounds through double: Round(1.2345f, 2) gives 1.23.
		return (float)System.Math.Round(value, digits);
	}
}
