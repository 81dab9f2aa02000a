/*
 * Keeps one achievement and leaderboard component across scene loads and reports through the
 * platform's Social API. Awake keeps the first instance alive and destroys any later copy, and the
 * static instance property falls back to finding one in the scene. Start signs the local user in.
 * Achievements are reported at 100 percent under their enum name, and scores go to a board
 * identified by its number as text.
 */
using UnityEngine;

public class AchivementManager : MonoBehaviour {

	/// <summary>
	/// Each member's name, through ToString, is the id reported, so renaming a member changes the
	/// id.
	/// </summary>
	public enum ACHIEVEMENT {
		Collect_10_coins, Collect_100_coins, Collect_1000_coins,
		Collect_10_Nitros, Collect_100_Nitros, Collect_1000_Nitros,
		Buy_1_accessory, Buy_3_accessories, Buy_5_accessories, Buy_all_accessories,
		Unlock_Creampuff, Unlock_Chocspot, Unlock_Fierydance, Unlock_Sprinter, Unlock_Stronghold, Unlock_Landrunner, Unlock_Othello,
		Clear_level_1, Clear_level_2, Clear_level_3, Clear_level_4, Clear_level_5, Clear_level_6, Clear_level_7, Clear_level_8,
		Clear_level_9, Clear_level_10, Clear_level_11, Clear_level_12, Clear_level_13, Clear_level_14, Clear_level_15
	}

	private static AchivementManager _instance;

	public static AchivementManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<AchivementManager>();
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
		}
	}

	void Start () {
		Social.localUser.Authenticate(success => Debug.Log(success ? "Signed in" : "Sign-in failed"));
	}

	public void unlockAchievement (ACHIEVEMENT achievement) {
		Social.ReportProgress(achievement.ToString(), 100.0, success => {
			if (!success) Debug.Log("Achievement not reported: " + achievement);
		});
	}

	public void submitScore (long score, int board) {
		// The board number becomes the leaderboard id as text: board 3 is reported as "3".
		Social.ReportScore(score, board.ToString(), success => {
			if (!success) Debug.Log("Score not reported: " + score);
		});
	}

	public void showLeaderBoard () {
		Social.ShowLeaderboardUI();
	}

	public void showAchievement () {
		Social.ShowAchievementsUI();
	}
}
