/*
 * Shows the selected horse's picture, name, level, experience bar, stat bars and price, and lets
 * the player step through horses and buy them. Start finds the scene objects and wires the
 * buttons, then calls Update directly so the first draw happens at once. All drawing happens in
 * Update while isUpdated is false. Each handler changes GameData or PlayerPrefs and then calls
 * invalidate, so the next frame redraws. Disabling the object also clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class UIPonyCarouselController : MonoBehaviour {
	/// <summary>
	/// False means the display is stale; Update redraws once and sets the flag back to true.
	/// </summary>
	private bool isUpdated =false;
	GameObject startButton;
	GameObject buyButton;
	GameObject nextButton;
	GameObject prevButton;

	GameObject pricePanel;
	GameObject horsePriceCoin;
	GameObject availabelCoin;
	GameObject ponylevelbar;

	/// <summary>
	/// Index 0 is the empty bar sprite and index 1 the filled one.
	/// </summary>
	public List<Sprite> barSprite;
	void OnDisable() {
		isUpdated = false;
	}
	// Use this for initialization
	void Start () {
		startButton = GameObject.Find ("StartButtonPonyCarousel");
		buyButton = GameObject.Find ("BuyButtonPonyCarousel");
		buyButton.GetComponent<Button>().onClick.AddListener (buyHorse);
		nextButton = GameObject.Find ("nextButton");
		nextButton.GetComponent<Button>().onClick.AddListener (navigationNext);
		prevButton = GameObject.Find ("prevButton");
		prevButton.GetComponent<Button>().onClick.AddListener (navigationPrevious);
		pricePanel = GameObject.Find ("horsePricePanel");
		horsePriceCoin = GameObject.Find ("horsePriceCoin");
		availabelCoin = GameObject.Find ("availabelCoin");
		ponylevelbar = GameObject.Find ("ponylevelbar");
		buyButton.SetActive (true);
		startButton.SetActive (false);
		Update ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isUpdated) {
			availabelCoin.GetComponent<Text>().text = GameData.instance.getTotalCoin()+"";

			Image ponyThumbnail = GameObject.Find("ponyThumbnail").GetComponent<Image>();
			// Horse types are 1-based while the sprite list is 0-based, so type 1 uses horses[0].
			ponyThumbnail.sprite = FindObjectOfType<GameStateController>().horses[GameData.instance.getPlayerHorseType()-1];
			Text ponyName = GameObject.Find("PonyName").GetComponent<Text>();
			ponyName.text = GameData.instance.getPlayerHorseName ();
			Text ponyLevel = GameObject.Find ("PonyLevelTitle").GetComponent<Text> ();
			ponyLevel.text = "Level "+GameData.instance.horseLevel;
			Vector2 levelnpercentage = GameData.instance.getHorseLevelAndRemainingPercentage (GameData.instance.getPlayerHorseType(), GameData.instance.getHorseExperiencPoint (GameData.instance.getPlayerHorseType ()));
			// The bar width is the y value times 3 (e.g. 40 gives 120), and the current height is
			// kept.
			ponylevelbar.GetComponent<RectTransform>().sizeDelta = new Vector2(levelnpercentage.y*3,ponylevelbar.GetComponent<RectTransform>().rect.height);

			int owned= PlayerPrefs.GetInt("horseType"+GameData.instance.getPlayerHorseType());
			int price = GameData.instance.getHorsePrice(GameData.instance.getPlayerHorseType());
			horsePriceCoin.GetComponent<Text>().text = price+"";

			// A horse needs buying only when its owned flag is 0 and its price is above zero, so
			// free horses show the start button. When coins are short, the buy button stays
			// visible but cannot be clicked.
			if(owned==0 && price>0){
				buyButton.SetActive (true);
				if(price>GameData.instance.getTotalCoin()){
					buyButton.GetComponent<Button>().interactable=false;
				}
				else{buyButton.GetComponent<Button>().interactable=true;}
				startButton.SetActive (false);
				pricePanel.SetActive(true);
			}
			else{
				buyButton.SetActive (false);
				startButton.SetActive (true);
				pricePanel.SetActive(false);
			}
			showNavigation();
			updateLevelInfo ();
			isUpdated = true;
			print ("REFRESHED");
		}
	}

	public void invalidate() {
		isUpdated = false;
	}

	void showNavigation() {
		// Types run from 1 to the number of horse names. The previous button is hidden at the
		// first type and the next button at the last.
		if (GameData.instance.getPlayerHorseType () <= 1) {
			prevButton.SetActive(false);
			nextButton.SetActive(true);
		} else if (GameData.instance.getPlayerHorseType () >= GameData.instance.horseName.Length) {
			prevButton.SetActive(true);
			nextButton.SetActive(false);
		}else {
			prevButton.SetActive(true);
			nextButton.SetActive(true);
		}
	}

	void navigationNext() {
		// At the last horse the selection stays put, but the view is still redrawn.
		if (GameData.instance.getPlayerHorseType ()  < GameData.instance.horseName.Length)
			GameData.instance.setPlayerHorse (GameData.instance.getPlayerHorseType () + 1);
		invalidate ();
	}

	void navigationPrevious() {
		if (GameData.instance.getPlayerHorseType ()  > 1)
			GameData.instance.setPlayerHorse (GameData.instance.getPlayerHorseType () - 1);
		invalidate ();
	}

	void updateLevelInfo() {
		List<int> level =  GameData.instance.getCurrentSpeedJumpEnergyLevel (GameData.instance.getPlayerHorseType ());
		print ("SPEED ="+level[0]);
		print ("JUMP ="+level[1]);
		print ("ENERGY ="+level[2]);
		// Each stat has ten bar images with suffixes 1 to 10. With a speed level of 4, bars 1 to 4
		// get the filled sprite and bars 5 to 10 the empty one.
		for (int i = 1; i <= 10; i++) {
			if (i <= level[0]) {
				GameObject.Find("speedbar"+i).GetComponent<Image>().sprite = barSprite[1];
			} else {
				GameObject.Find("speedbar"+i).GetComponent<Image>().sprite = barSprite[0];
			}

			if (i <= level[1]) {
				GameObject.Find("jumpbar"+i).GetComponent<Image>().sprite = barSprite[1];
			} else {
				GameObject.Find("jumpbar"+i).GetComponent<Image>().sprite = barSprite[0];
			}

			if (i <= level[2]) {
				GameObject.Find("energybar"+i).GetComponent<Image>().sprite = barSprite[1];
			} else {
				GameObject.Find("energybar"+i).GetComponent<Image>().sprite = barSprite[0];
			}
		}
	}

	void buyHorse() {
		// The owned flag is set only if consumeCoin returns true. Types 3 to 9 each unlock an
		// achievement; types 1 and 2 unlock none.
		if (GameData.instance.consumeCoin (GameData.instance.getHorsePrice(GameData.instance.getPlayerHorseType()))) {
			PlayerPrefs.SetInt ("horseType"+GameData.instance.getPlayerHorseType(), 1);
			switch(GameData.instance.getPlayerHorseType()){
			case 3: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Creampuff); 
				break;
			case 4: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Chocspot); 
				break;
			case 5: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Fierydance); 
				break;
			case 6: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Sprinter); 
				break;
			case 7: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Stronghold); 
				break;
			case 8: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Landrunner); 
				break;
			case 9: 
				AchivementManager.instance.unlockAchievement (AchivementManager.ACHIEVEMENT.Unlock_Othello); 
				break;
			}
		}
		// The view redraws whether or not the purchase went through, refreshing the coin count and
		// swapping buy for start.
		invalidate ();
	}
}
