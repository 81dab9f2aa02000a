/*
 * Switches the game's screen panels. Every showUI method assigns a panel to the CurrentUI
 * property. Its setter hides the outgoing panel, records it as previousUI and activates the new
 * one. back() returns to that recorded panel, and has a special case so that leaving the
 * coin-purchase screen restores the history that existed before it opened. Some transitions also
 * change music, ads, Time.timeScale or a saved counter through singleton managers, or load another
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameStateController : MonoBehaviour {

	public GameObject UITitle;
	public GameObject UIInstruction;
	public GameObject UIPonySelection;
	public GameObject UIPonyCarousel;
	public GameObject UIMapSelection;
	public GameObject UIGamePlay;
	public GameObject UIScore;
	public GameObject UIPause;
	public GameObject UIBuyCoin;
	public GameObject UIEquipment;
	public GameObject UIFeeding;
	public GameObject UIBuckets;
	public GameObject Horses;
	public GameObject Splash;

	/// <summary>
	/// Backing field for CurrentUI. It stays null until the first assignment, so the first switch
	/// records no previous panel.
	/// </summary>
	private GameObject currentUI;

	public List<Sprite> horses;

	public GameObject initialUI;

	/// <summary>
	/// Target of back(). It holds only one step of history, because every assignment to CurrentUI
	/// overwrites it.
	/// </summary>
	private GameObject previousUI;

	/// <summary>
	/// Copy of previousUI taken when the buy screen opens, so back() can restore the history from
	/// before that screen.
	/// </summary>
	GameObject previouseUIbeforeBuy;

	// Use this for initialization
	void Start () {

		// Only these four panels are recognised; any other initialUI value leaves no panel
		// activated by this controller.
		if(initialUI != null){
			if(initialUI == Splash){
				this.showUISplash();
			}else if(initialUI == UITitle){
				this.showUIStart();
			}else if (initialUI == UIGamePlay){
				this.showUIGameplay();
			}else if (initialUI == UIMapSelection){
				this.showUIMapSelection();
			}
		}

	}

	public void showUISplash(){
		CurrentUI = Splash;
	}

	public void showUIEquipment(){
		CurrentUI = UIEquipment;
		
		print ("show UI Equipment");
	}
	

	public void showUIStart(){
	
		CurrentUI = UITitle;

		MusicManager.instance.PlayBGMMenu();
	}

	public void showUIInstruction() {
	

		print ("sHOW UI Instruction");
		CurrentUI = UIInstruction;

		UniRate.Instance.LogEvent (true);
	}
	
	public void showUIPonySelection() {
		// The preview background is set from GameData.instance.level, which selectMap has just
		// passed to setMapLevel, before the panel is shown.
		GameObject.Find("BackgroundPreview").GetComponent<UIBackgroundPreview>().setBackgournd(GameData.instance.level);

		CurrentUI = UIPonySelection;

	}
	
	public void selectHorse(int horseType) {
		print ("begin select horse type " + horseType);
		GameData.instance.setPlayerHorse(horseType);
		
		this.showUIPonyCarousel();
	}
	
	public void showUIPonyCarousel() {
		CurrentUI = UIPonyCarousel;
		UIPonyCarousel.GetComponent<UIPonyCarouselController>().invalidate();
	}
	
	public void showUIMapSelection() {
		CurrentUI = UIMapSelection;
		MusicManager.instance.PlayBGMMenu();

		AdsManager.instance.hideAdmobBanner();
	}
	
	public void selectMap(int mLvl) {
		GameData.instance.setMapLevel(mLvl);
		this.showUIPonySelection();
	}
	
	public void goToGamePlay() {
		Application.LoadLevel("GamePlayScene");
	}
	
	public void showUIGameplay() {
		CurrentUI = UIGamePlay;
		// Sets timeScale back to 1, undoing the freeze applied by showUIPause.
		Time.timeScale = 1f;

		if(Horses != null){
			Horses.SetActive(true);
		}
	}

	public void restartGame(){
		print ("restart");
		Application.LoadLevel("GameScene");
	}
	public void showUIPause() {
		CurrentUI = UIPause;
		// Freezes time-based updates; in this class only showUIGameplay sets the scale back to 1.
		Time.timeScale = 0;
	}
	
	public void showUIScore() {

		PlayerPrefs.Save();
		CurrentUI = UIScore;

		AdsManager.instance.hideAdmobBanner();

	}

	public void showUIBuy() {
		// The snapshot must be taken before the CurrentUI setter overwrites previousUI with the
		// screen being left. Example: going Title, then Map, then Buy stores Title here while
		// previousUI becomes Map.
		previouseUIbeforeBuy = previousUI;
		CurrentUI = UIBuyCoin;
		AdsManager.instance.hideAdmobBanner();
	}
	
	public void showUIFeeding() {
		CurrentUI = UIFeeding;

		// PlayerPrefs.GetInt returns 0 for a missing key, so the first call already shows the
		// interstitial. After that it shows on counts 5, 10, 15 and so on.
		int counter = PlayerPrefs.GetInt ("gameEndCounter");
		if(counter % 5 == 0){
			
			AdsManager.instance.showChartBoostInterstitial();
			print ("SHOW CHARBOOST INTERSTITIAL " + counter);
			
		}
		counter++;
		PlayerPrefs.SetInt ("gameEndCounter",counter);

		GameObject.FindObjectOfType <UIFeeding>().showNextButton();
	}
	
	public void quit() {
		Application.Quit();
	}
	
	public void back() {

		// Does nothing when there is no previousUI. The setter sets previousUI to the buy screen
		// being left, so the saved value is put back afterwards. Otherwise a second back() would
		// return to the buy screen. Example: from Title, Map, Buy, back() shows Map and previousUI
		// becomes Title again.
		bool isFromBuyScreen = false;

		if(previousUI != null) {
			if(CurrentUI == UIBuyCoin && previouseUIbeforeBuy != null){

				isFromBuyScreen = true;
			}
			CurrentUI = previousUI;

			if(isFromBuyScreen){
				previousUI = previouseUIbeforeBuy;
			}
		}
	}

	public void muteSound(bool isMute){

		if(isMute){
			MusicManager.instance.muteSound();
		}else{
			MusicManager.instance.unMuteSound();
		}

	}

	/// <summary>
	/// Setter precondition: value must not be null, since SetActive is called on it. Assigning the
	/// current panel again records it as its own previous panel.
	/// </summary>
	GameObject CurrentUI {
		get {
			return currentUI;
		}
		set {
			if(currentUI != null) {
				previousUI = currentUI;
				currentUI.SetActive(false);
			}
			currentUI = value;
			currentUI.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		
		
	}
}
