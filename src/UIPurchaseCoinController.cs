/*
 * Runs the coin shop. Start labels each pack from GameData's pack list, and each pack button
 * starts a store purchase through IAPManager. purchaseCoinHandler credits bought coins and updates
 * the coin label. Update also redraws the label after invalidate or after the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseCoinController : MonoBehaviour {

	// Use this for initialization
	private bool isUpdated = false;
	void Start () {
		for (int i =0; i<GameData.instance.coinPackNominalList.Count;i++) {
			GameObject.Find("cointPack"+(i+1)+"Text").GetComponent<Text>().text = GameData.instance.coinPackNominalList[i]+" Coins";
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!isUpdated) {
			GameObject.Find ("availabelCoinBought").GetComponent<Text> ().text = GameData.instance.getTotalCoin () + "";
			isUpdated = true;
		}
	}

	void OnDisable() {
		invalidate ();
	}
	public void invalidate() {
		isUpdated = false;
	}

	public void buyCoinPack(int packNumber) {
		print ("begin buying "+packNumber);
		// Pack numbers 0 to 4 map to store product IDs; any other number starts no purchase.
		switch(packNumber){
		case 0: IAPManager.instance.Buy("com.selretia.mylittleponyrace.100coins");
			break;
		case 1: IAPManager.instance.Buy("com.selretia.mylittleponyrace.225coins");
			break;
		case 2: IAPManager.instance.Buy("com.selretia.mylittleponyrace.500coins");
			break;
		case 3: IAPManager.instance.Buy("com.selretia.mylittleponyrace.750coins");
			break;
		case 4: IAPManager.instance.Buy("com.selretia.mylittleponyrace.2500coins");
			break;
		}
	}
	
	/// <summary>
	/// These parameterless wrappers let each button call one pack; button 1 buys pack 0.
	/// </summary>
	public void buyCoinPack1() {
		buyCoinPack (0);
	}

	public void buyCoinPack2() {
		buyCoinPack (1);
	}
	
	public void buyCoinPack3() {
		buyCoinPack (2);
	}

	public void buyCoinPack4() {
		buyCoinPack (3);
	}
	
	public void buyCoinPack5() {
		buyCoinPack (4);
	}

	public void purchaseCoinHandler(int added){

		// The label is set at once, and invalidate makes the next Update set it again.
		GameData.instance.getPurchaseCoin (added);		
		GameObject.Find ("availabelCoinBought").GetComponent<Text> ().text = GameData.instance.getTotalCoin () + "";
		invalidate ();

	}
}
