/*
 * Drives a paged accessory shop with six slots per page. Each slot shows an accessory's price and
 * sprite from GameData, plus buy, equip or unequip buttons chosen from PlayerPrefs flags. Scene
 * objects are looked up once in Start, and showPage then redraws every slot for the stored page.
 * The buy, equip and remove handlers take a 1-based slot number, turn it into an accessory index
 * using the current page, write PlayerPrefs and redraw. Disabling the object clears isUpdated, so
 * the first Update after re-enabling redraws the page and navigation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIEquipmentController : MonoBehaviour {

	private GameObject ButtonNext;
	private GameObject ButtonPrev;
	private GameObject showUIbuyButton;

	/// <summary>
	/// Current page, 1-based. Every handler uses it as the offset, so it must match the page
	/// showPage last drew.
	/// </summary>
	private int idxPAge = 1;

	/// <summary>
	/// Each list holds one object per slot, indices 0 to 5, added in slot order in Start. showPage
	/// indexes all four lists by the same slot number.
	/// </summary>
	public List<GameObject> buyButtonList = new List<GameObject>();
	public List<GameObject> EquipButtonList = new List<GameObject> ();
	public List<GameObject> UnequipButtonList = new List<GameObject> ();
	public List<GameObject> accessoriesItemList = new List<GameObject>();

	public bool isUpdated = true;
	// Use this for initialization
	void Start () {
		ButtonPrev = GameObject.Find ("equipPrevButton");
		ButtonNext = GameObject.Find ("equipNextButton");
		showUIbuyButton = GameObject.Find ("equipBuyCoinBtn");
		showUIbuyButton.GetComponent<Button> ().onClick.AddListener (FindObjectOfType<GameStateController>().showUIBuy);
		for (int i = 0; i < 6; i++) {
			// The scene objects are numbered 1 to 6, so slot i uses the name suffix i+1.
			buyButtonList.Add (GameObject.Find ("itemBuyButton" + (i + 1)));
			EquipButtonList.Add (GameObject.Find ("itemEquipButton" + (i + 1)));
			UnequipButtonList.Add (GameObject.Find ("itemUnequipButton" + (i + 1)));
			accessoriesItemList.Add (GameObject.Find ("accessoriesItem" + (i + 1)));
		}
		showPageOne ();
	}

	void OnDisable() {
		isUpdated = false;
	}
	
	// Update is called once per frame
	void Update () {	
		if (!isUpdated) {
			showCurrentPage ();
		}
	}

	void showPage(int page) {
		if (page > 0) {
			// Page 2 starts at accessory 6, so slot i=2 shows accessory 8. Slots past the end of
			// the price list are hidden, which leaves a partly empty last page.
			int startIdx = (page - 1) * 6;
			int itemMax = GameData.instance.horseAccesorriesPrice.Count;
			for (int i = 0; i < 6; i++) {
				int idx = i+startIdx;
				GameObject item = accessoriesItemList[i];
				if (idx >= itemMax) {
					item.SetActive(false);
				} else {
					item.SetActive(true);
					GameObject priceText = item.transform.Find("itemPrice").gameObject;
					print("price "+GameData.instance.horseAccesorriesPrice[idx]);
					priceText.GetComponent<Text>().text = GameData.instance.horseAccesorriesPrice[idx]+"";
					GameObject imageItem = item.transform.Find("itemImage").gameObject;
					imageItem.GetComponent<Image>().sprite = GameData.instance.horseAccessoriesSpriteBig[idx];
					
					// A missing key reads as 0, so an accessory never bought or equipped counts as
					// not owned and not equipped.
					int isOwned = PlayerPrefs.GetInt("AccessoriesBought#"+idx);
					int isEquipped = PlayerPrefs.GetInt("AccessoriesEquipped#"+idx);
					if (isOwned > 0) {
						buyButtonList[i].SetActive(false);
						if (isEquipped > 0) {
							EquipButtonList[i].SetActive(false);
							UnequipButtonList[i].SetActive(true);
						} else  {
							// Accessory 0, when owned but not equipped, shows neither an equip nor
							// an unequip button.
							if(idx==0){
								EquipButtonList[i].SetActive(false);
								UnequipButtonList[i].SetActive(false);
							}else{
								EquipButtonList[i].SetActive(true);
								UnequipButtonList[i].SetActive(false);
							}


						}
					} else {
						buyButtonList[i].SetActive(true);
						EquipButtonList[i].SetActive(false);
						UnequipButtonList[i].SetActive(false);
					}

				}
			}
		}
		GameObject.Find ("equipAvailabelCoin").GetComponent<Text>().text = GameData.instance.getTotalCoin()+"";

		// The page is stored even when it is 0 or less; in that case no slot changes and only the
		// coin label is refreshed.
		idxPAge = page;
		isUpdated = true;
		print ("REFRESHED");
	}

	public void buyAccessories(int index) {
		print ("begin buy");
		// Button numbers are 1-based, so on page 2 button 1 becomes accessory 6.
		index -= 1;
		int startIdx = (idxPAge - 1) * 6;
		// The bought flag is written only when consumeCoin returns true, but the page is redrawn
		// either way.
		if (GameData.instance.consumeCoin(GameData.instance.horseAccesorriesPrice[index+startIdx])) {
			PlayerPrefs.SetInt("AccessoriesBought#"+(index+startIdx), 1);
			print("Accessories #"+(index+startIdx)+" Bought");
			// The purchase count persists across sessions. Each purchase unlocks only the highest
			// threshold reached, e.g. the fourth purchase unlocks the three-accessory achievement.
			int counter= PlayerPrefs.GetInt("buyacccounter")+1;
			PlayerPrefs.SetInt("buyacccounter", counter);
			if(counter >= 12){
				AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Buy_all_accessories);
			}else if(counter >= 5){
				AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Buy_5_accessories);
			}else if(counter >= 3){
				AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Buy_3_accessories);
			}else if(counter >= 1){
				AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Buy_1_accessory);
			}
		} else {
		}
		
		showPage (idxPAge);
	}
	
	public void equipAccessories(int index) {
		index -= 1;
		int startIdx = (idxPAge - 1) * 6;
		// Only this accessory's flag is set; other equipped flags keep their values.
		PlayerPrefs.SetInt("AccessoriesEquipped#"+(index+startIdx), 1);
		print("Accessories #"+(index+startIdx)+" Equipped");
		showPage (idxPAge);
	}
	
	public void removeAccesories(int index) {
		index -= 1;
		int startIdx = (idxPAge - 1) * 6;
		PlayerPrefs.SetInt("AccessoriesEquipped#"+(index+startIdx), 0);
		print("Accessories #"+(index+startIdx)+" removed");
		showPage (idxPAge);
	}
	
	void showPageOne() {
		showPage (1);
		showNavigation ();
	}
	
	void showPageTwo() {
		showPage (2);
		showNavigation ();
	}
	
	public void showNextPage() {
		// Pages run from 1 to 3. showNavigation hides the previous button on page 1 and the next
		// button on page 3.
		if (idxPAge < 3) {
			idxPAge = idxPAge + 1;
			showCurrentPage ();
		}
	}
	
	public void showPrevPage() {
		if (idxPAge> 1) {
			idxPAge = idxPAge - 1;
			showCurrentPage ();
		}
	}
	
	void showCurrentPage() {
		showPage (idxPAge);
		showNavigation ();
	}
	
	void showNavigation() {
		if (idxPAge == 1) {
			ButtonPrev.SetActive(false);
			ButtonNext.SetActive(true);
		} else if (idxPAge == 3) {
		
			ButtonPrev.SetActive(true);
			ButtonNext.SetActive(false);
		} else {
			ButtonPrev.SetActive(true);
			ButtonNext.SetActive(true);
		}
	}
}
