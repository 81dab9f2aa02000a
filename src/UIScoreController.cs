/*
 * Fills the post-race results screen and animates the player's experience bar. Start wires the
 * buttons, and then Update calls RefreshScore whenever isUpdated is false. RefreshScore writes
 * coin totals, picks the next-level or play-again collection, builds up to five ranking rows from
 * a prefab and finishes with showPonyResult. counterMovingPanel and scorePanels are shared across
 * refreshes so rows are added only once, and OnDisable resets the counter so the next refresh
 * rebuilds them. showPonyLevel must be called first to cache the bar objects and arm
 * animatingPonyLevel, which Update then advances every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIScoreController: MonoBehaviour {
	/// <summary>
	/// Cleared from outside to ask for a new refresh; RefreshScore sets it back to true, so each
	/// request rebuilds the screen once.
	/// </summary>
	public bool isUpdated;
	private bool isStarted;
	/// <summary>
	/// Counts rows built since the last reset; it also serves as the row's vertical slot and its
	/// 1-based rank minus one.
	/// </summary>
	private int counterMovingPanel = 0;
	public GameObject resultButton;
	/// <summary>
	/// Indexed by finish position 0 to 4, so it needs five sprites when five horses finish.
	/// </summary>
	public List<Sprite> rankImages;
	private bool adsIsShown = false;
	/// <summary>
	/// Keeps the instantiated rows so they can be destroyed when the counter returns to zero.
	/// </summary>
	private List<GameObject> scorePanels = new List<GameObject>();

	private GameObject UIExitBtn;
	private GameObject UIPlayAgainBtn;
	private GameObject UIEquiipBtn;
	private GameObject UIMoreGames;
	private GameObject UINextLevel;
	
	private GameObject UIScoreBtn;
	
	private GameObject UIAchievement;

	private GameObject ponylevelbarUpgrade;
	private Text PonyLevelTitleUpgrade;
	private Image ponyThumbUpgrade;

	/// <summary>
	/// Experience still to animate and experience already added on top of the pre-race value, both
	/// in steps of 0.5.
	/// </summary>
	private float remainingExpPointAnimate = 0.0f;
	private float incrementExpPointAnimate = 0.0f;
	private bool animatePoniLevel = false;
	/// <summary>
	/// isStarted keeps Update from refreshing before initButtonHandler has cached UINextLevel and
	/// UIPlayAgainBtn, which RefreshScore toggles.
	/// </summary>
	void Start() {
		isStarted = true;
		initButtonHandler ();
	}

	void Update() {
		if (isStarted && !isUpdated) {
			RefreshScore ();
		}
		// Runs every frame, apart from the refresh, so the bar keeps moving after isUpdated is
		// set.
		animatingPonyLevel ();
	}

	void showAds(){
	}
	void OnDisable(){
		resetScorePanelCounter ();
	}
	
	public void resetScorePanelCounter(){
		counterMovingPanel = 0;
		adsIsShown = false;
	}
	 
	/// <summary>
	/// GameObject.Find only returns active objects, so every named object must be active at Start
	/// or the GetComponent calls throw; the two collections are only cached, with no listener.
	/// </summary>
	private void initButtonHandler(){
		UIExitBtn = GameObject.Find("UIExitBtn");
		UIExitBtn.GetComponent<Button>().onClick.AddListener(exit);
		
		UIEquiipBtn = GameObject.Find("UIEquiipBtn");
		UIEquiipBtn.GetComponent<Button>().onClick.AddListener(showEquip);
		
		UIMoreGames = GameObject.Find("UIMoreGames");
		UIMoreGames.GetComponent<Button>().onClick.AddListener(AdsManager.instance.showChartBoostMoreGames);
		
		UIPlayAgainBtn = GameObject.Find("playAgainUICollection");
		
		UINextLevel = GameObject.Find("nextLEvelUICollection");
		
		UIScoreBtn = GameObject.Find("UIScoreBtn");
		UIScoreBtn.GetComponent<Button>().onClick.AddListener(AchivementManager.instance.showLeaderBoard);
		
		UIAchievement = GameObject.Find("UIAchievement");
		UIAchievement.GetComponent<Button>().onClick.AddListener(AchivementManager.instance.showAchievement);
	}
	
	private void showEquip(){
		GameObject gs = GameObject.Find ("GameStateController");
		gs.GetComponent<GameStateController> ().showUIEquipment ();
	}
	
	private void selectPony(){
		Debug.Log ("select pony bro");
		GameObject gs = GameObject.Find ("GameStateController");
		gs.GetComponent<GameStateController> ().showUIPonyCarousel ();
	}
	
	private void restartRace(){
		GameObject gs = GameObject.Find ("GameStateController");
		gs.GetComponent<GameStateController> ().goToGamePlay ();
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a next level never stored reads as
	/// locked. Example: on level 3 with the player first, it stores Level4Unlocked = 1 and returns
	/// true. Later calls then return true from the stored flag even if the race is lost.
	/// </summary>
	private bool unLockNextLevel(){
		int levelThatUnlocked = GameData.instance.level + 1;
		int unlockStatus = PlayerPrefs.GetInt ("Level" + levelThatUnlocked + "Unlocked");
		if (unlockStatus == 1) {
						return true;
				} else {
					if(GameData.instance.horseRank[0] == 1){
						PlayerPrefs.SetInt ("Level" + levelThatUnlocked + "Unlocked",1);
						return true;
					}
					return false;
				}
	}

	/// <summary>
	/// Checks only this race's rank, not the stored unlock flag. Hiding this object triggers
	/// OnDisable, which resets the row counter before feeding starts.
	/// </summary>
	public void goToNextLevel(){
		print ("Ranking player " + GameData.instance.horseRank [0]);
		if (GameData.instance.horseRank [0] == 1) {
			this.gameObject.SetActive(false);
			
			UnityEngine.Object.FindObjectOfType<GameManager>().startFeeding();
			
			
		} else {
			GameObject.Find ("GameStateController").GetComponent<GameStateController> ().restartGame ();
		}
	}
	
	private void exit(){
		Application.LoadLevel ("GameScene");	
	}
	
	void RefreshScore(){
		GameObject.Find ("resultLevelCoin").GetComponent<Text>().text = UnityEngine.Object.FindObjectOfType<GameManager>().currentCoin.ToString();
		int totalCoin = GameData.instance.getTotalCoin ();
		GameObject.Find ("resultTotalCoin").GetComponent<Text>().text = totalCoin.ToString();
		
		if (unLockNextLevel ()) {
			UINextLevel.SetActive(true);
			UIPlayAgainBtn.SetActive(false);
		} else {
			UINextLevel.SetActive(false);
			UIPlayAgainBtn.SetActive(true);
		}
		
		
		// OnDisable resets the counter, so the next refresh replaces the rows built before.
		if (counterMovingPanel == 0) {
			foreach (GameObject panel in scorePanels) {
				Destroy (panel);
			}
			scorePanels.Clear ();
		}
		// Builds at most five rows, one for each finish position.
		for (int i = 0; i < 5; i++) {
			// Rows below counterMovingPanel were already built on an earlier pass, so a repeated
			// refresh only adds the missing rows.
			if (i >= counterMovingPanel) {
				// Entries are 1-based horse indices; the first zero ends the list of finishers.
				if (GameData.instance.horseFinishQueue [i] == 0) {
					break;
				}
				
				GameObject original = Resources.Load ("UI/ScorePanelSmaller") as GameObject;
				GameObject scorePanel = Instantiate (original) as GameObject;
				scorePanels.Add (scorePanel);
				scorePanel.transform.SetParent(GameObject.Find("UIScorePanel").transform, false);
				
				// Each row drops by a sixth of the screen per earlier row; on a 600-pixel screen
				// the third row (counter 2) moves down 200 pixels.
				float scoreHeight = Screen.height / 6f;
				
				Vector3 tmpPos = scorePanel.transform.position;
				tmpPos.y -= counterMovingPanel * scoreHeight;
				scorePanel.transform.position = tmpPos;
				// Position i hides i stars from star5 downward; first place keeps five, and third
				// place (i = 2) hides star5 and star4, keeping three.
				for (int sIter = 5; sIter > 5 - i; sIter--) {
					GameObject s = scorePanel.transform.Find ("star" + sIter).gameObject;
					if (s) {
						s.SetActive (false);
					}
				}
				
				GameObject rImg = scorePanel.transform.Find ("rankImage").gameObject;
				if (rImg) {
					rImg.GetComponent<Image>().sprite = UnityEngine.Object.FindObjectOfType<UIScoreController>().rankImages[i];
				}
				
				GameObject ponyThumbnail = scorePanel.transform.Find ("ponyThumbnail").gameObject;
				// The finish queue entry minus one indexes horseType, and horseType minus one
				// later picks the thumbnail sprite.
				int horseType = GameData.instance.horseType [GameData.instance.horseFinishQueue [i] - 1];
				GameObject aSelect = scorePanel.transform.Find("arrowSelect").gameObject;
				aSelect.SetActive(false);
				if (aSelect) {
					// Marks the player's row; only on this row is the total rank score submitted,
					// and a clear-level achievement is unlocked for levels 1 to 15 when the next
					// level is unlocked.
					if(counterMovingPanel+1 == GameData.instance.horseRank[0]){
						print ("INDIKATOR "+ GameData.instance.horseRank[0]);
						aSelect.SetActive(true);
						AchivementManager.instance.submitScore(UnityEngine.Object.FindObjectOfType<GameData>().getTotalRankScore(),0);
						
						if(unLockNextLevel()){
							print ("SEND ACHIVEMENT AND TOTAL SCoRE");
							switch (GameData.instance.level) {
							case 1:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_1);
								break;
							case 2:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_2);
								break;
							case 3:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_3);
								break;
							case 4:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_4);
								break;
							case 5:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_5);
								break;
							case 6:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_6);
								break;
							case 7:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_7);
								break;
							case 8:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_8);
								break;
							case 9:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_9);
								break;
							case 10:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_10);
								break;
							case 11:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_11);
								break;
							case 12:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_12);
								break;
							case 13:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_13);
								break;
							case 14:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_14);
								break;
							case 15:
								AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Clear_level_15);
								break;
							default:
								break;
							}
						}
						
					}else{
						aSelect.SetActive(false);
					}
					
				}
				
				if (ponyThumbnail) {
					ponyThumbnail.GetComponent<Image>().sprite = UnityEngine.Object.FindObjectOfType<GameStateController>().horses[horseType-1];
				}
				
				GameObject scoreText = scorePanel.transform.Find ("pointText").gameObject;
				if (scoreText) {
					// Points fall by two per place: first gets 10, second 8, down to 2 for fifth.
					scoreText.GetComponent<Text>().text = ((5-i)*2).ToString();
				}
				
				GameObject timeText = scorePanel.transform.Find ("timeText").gameObject;
				if (timeText) {
					// Scaling by 100 and casting to int truncates the time; 12.3456 becomes 1234
					// and then 12.34 before rounding.
					int timeMultiple = (int)(GameData.instance.horseRaceDuration[GameData.instance.horseFinishQueue[i]-1] * 100);
					float tx = GameData.instance.Round(timeMultiple /  100.0F, 2);
					timeText.GetComponent<Text>().text = tx.ToString();
				}
				
				// Advancing here means an early break leaves the counter at the number of
				// finishers drawn.
				counterMovingPanel++;
			}
			
		}
		
		showPonyResult ();
		
		isUpdated = true;
		
		if (!adsIsShown) {
			showAds ();
		}
	}

	/// <summary>
	/// Writes the summary texts; the level caption follows unLockNextLevel, so a level already
	/// unlocked reads as completed even after a lost race.
	/// </summary>
	public void showPonyResult(){
		if(AdsManager.instance.isAdMobBannerLoaded){
			AdsManager.instance.RequestAdMobBanner ();
		}
		int horseType = GameData.instance.getPlayerHorseType ();
		string horseName = GameData.instance.horseName [horseType-1];

		//Horse and Level
		int previousExp = UnityEngine.Object.FindObjectOfType<GameManager>().previousPonyExperience;
		// Level recomputed from the experience held before the race, so that it can be compared
		// with the current horse level.
		int previousLevel = GameData.instance.getHorseLevel (GameData.instance.getPlayerHorseType (), previousExp);

		int currentLevel = GameData.instance.horseLevel;
		
		if (unLockNextLevel ()) {
						GameObject.Find ("textLevelCompleted").GetComponent<Text>().text = "Level " +GameData.instance.level + " Completed";
				} else {
			GameObject.Find ("textLevelCompleted").GetComponent<Text>().text = "Level " +GameData.instance.level + " in Progress";
				}
		GameObject.Find ("textHorseLevel").GetComponent<Text>().text = horseName;
		 // The "is Now Level" text replaces the plain name only when the level went up during this
		 // race.
		 if(currentLevel > previousLevel){
			GameObject.Find ("textHorseLevel").GetComponent<Text>().text = horseName + " is Now Level "+currentLevel;
		}
		
		//Time
		float bestTime = GameData.instance.getBestTime (GameData.instance.level);
		GameObject.Find ("textBestTime").GetComponent<Text> ().text = "Your Best Time: " + bestTime;
		
		//Point
		GameObject.Find ("textTotalPoint").GetComponent<Text> ().text = "Total Point: " + GameData.instance.getTotalRankScore();

	}

	/// <summary>
	/// Draws the bar at the pre-race experience, then arms the animation for the gain.
	/// </summary>
	public void showPonyLevel(){
		ponylevelbarUpgrade = GameObject.Find ("ponylevelbarUpgrade");
		PonyLevelTitleUpgrade = GameObject.Find ("PonyLevelTitleUpgrade").GetComponent<Text>();
		ponyThumbUpgrade = GameObject.Find ("ponyThumbUpgrade").GetComponent<Image> ();
		ponyThumbUpgrade.sprite = UnityEngine.Object.FindObjectOfType<GameStateController>().horses[GameData.instance.getPlayerHorseType ()-1];
		int horseType = GameData.instance.getPlayerHorseType ();
		int previousExp = UnityEngine.Object.FindObjectOfType<GameManager>().previousPonyExperience;
		
		int currentExp = 	GameData.instance.getHorseExperiencPoint (horseType);
		
		Vector2  previousVector = GameData.instance.getHorseLevelAndRemainingPercentage (horseType, previousExp);
		
		updatePonyLevel ((int)previousVector.x, previousVector.y);
		
		// Example: going from 40 to 45 experience leaves 5 to animate, which takes ten frames at
		// 0.5 each.
		remainingExpPointAnimate = currentExp - previousExp;
		print ("remaining");
		print (remainingExpPointAnimate);
		incrementExpPointAnimate = 0.000f;
		// No gain, or a negative one, leaves the bar static at the pre-race value.
		if (remainingExpPointAnimate > 0) {
			animatePoniLevel = true;
		}
		
	}

	/// <summary>
	/// Needs the fields cached by showPonyLevel. The bar width is three times exp, and the height
	/// stays as it was.
	/// </summary>
	public void updatePonyLevel(int level, float exp){
		
		PonyLevelTitleUpgrade.text = "Level " + level;
		
		ponylevelbarUpgrade.GetComponent<RectTransform> ().sizeDelta = new Vector2 ((exp * 3), ponylevelbarUpgrade.GetComponent<RectTransform> ().rect.height);
		
	}

	/// <summary>
	/// The sum is cast to int before the lookup, so the level and bar change only every second
	/// frame. The animation stops once the remaining value reaches zero; with a gain of 5 it ends
	/// at the pre-race value plus 5.
	/// </summary>
	private void animatingPonyLevel(){
		if (animatePoniLevel) {
			remainingExpPointAnimate -= 0.5f;
			incrementExpPointAnimate += 0.5f;
			print ("animatePoniLevel");
			print (incrementExpPointAnimate);
			int horseType = GameData.instance.getPlayerHorseType ();
			
			float currentExp = incrementExpPointAnimate + UnityEngine.Object.FindObjectOfType<GameManager>().previousPonyExperience;
			
			Vector2 currentVector = GameData.instance.getHorseLevelAndRemainingPercentage (horseType, (int)currentExp);
			
			updatePonyLevel ((int)currentVector.x, currentVector.y);
			if (remainingExpPointAnimate <= 0) {
				animatePoniLevel = false;
			}
		}
		
	}
}
