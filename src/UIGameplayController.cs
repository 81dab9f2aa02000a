/*
 * Sets up a race scene and runs its start countdown. Awake spawns the level prefab for the current
 * level and hides the ad panel. Start wires the start button, prepares the race and may show an
 * interstitial. Pressing start runs a countdown in Update, then beginRace starts the race, counts
 * the play and may show a banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameplayController : MonoBehaviour {
	public GameObject gameManager;
	public GameObject CountDownPane;
	public GameObject CountDownText;
	public GameObject StartButton;
	
	private float timeCountDown;
	private bool isCountingDown;
	private int previouscountdown;

	GameObject adsPanel;
	// Use this for initialization

	void Awake() {
		GameObject map = Resources.Load ("Levels/Level "+GameData.instance.level) as GameObject;
		Instantiate(map);
		GameObject.Find ("BackgroundPreview").SetActive (false);
		FindObjectOfType<ScreenSnapping> ().reSnap ();
		adsPanel = GameObject.Find ("AdsPanel");
		adsPanel.SetActive (false);
	}

	void Start () {
		CountDownText.SetActive (false);
		StartButton.GetComponent<Button>().onClick.AddListener (countDown);
		gameManager.GetComponent<GameManager>().StartRace ();
		int counter = PlayerPrefs.GetInt ("playCounter");
		// When the stored play count is a multiple of 6 (e.g. 0, 6, 12) and fewer than five
		// interstitials are recorded, a loaded interstitial is shown and the start button
		// reappears half a second later.
		if (counter % 6 == 0 && PlayerPrefs.GetInt("InterstitialShown") < 5) {        
			if(AdsManager.instance.admobInterstitial.IsLoaded()){
				AdsManager.instance.showAdmobInterstitial();
				StartButton.SetActive (false);
				Invoke("ShowStartButton",0.5f);
			}else{
				StartButton.SetActive (true);
			}
			//FOR INTERSTITIAL
			print ("SHOW ADMOB INTERSTITIAL "+counter);
		} 
	}

	void ShowStartButton(){
		StartButton.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		if (isCountingDown) {
			timeCountDown -= Time.deltaTime;
			// Starting from 4, the text reads 3, 2, 1, then Go! while the time is between 1 and
			// 0.5. Below 0.5 the race begins.
			if (timeCountDown > .5f) {
				int intTime = (int)timeCountDown;
				if(intTime > 0)
					CountDownText.GetComponent<Text>().text = ""+intTime;
				else
					CountDownText.GetComponent<Text>().text = "Go!";

				// previouscountdown starts at 4, so the tick sound plays on the first frame and
				// again each time the whole second changes.
				if((intTime) != previouscountdown){
					GameObject sfxCount= GameObject.Find ("SFXCount");
					if(sfxCount!=null){
						sfxCount.GetComponent <AudioSource>().PlayOneShot (sfxCount.GetComponent <AudioSource>().clip);
					}
					previouscountdown=intTime;
				}
			} else {
				isCountingDown = false;
				beginRace();
			}
		}
	}
	
	public void countDown() {
		CountDownText.SetActive (true);
		StartButton.SetActive (false);
		timeCountDown = 4;
		previouscountdown = (int)timeCountDown;
		isCountingDown = true;
	}
	
	void beginRace() {
		CountDownPane.SetActive (false);
		FindObjectOfType<GameManager> ().beginRace ();

		adsPanel.SetActive (false);
		int counter = PlayerPrefs.GetInt ("playCounter");
		// The incremented count decides the banner, e.g. on the third race a loaded banner is
		// shown. The count is saved for the next Start.
		counter += 1;
		if (counter % 3 == 0 && AdsManager.instance.isAdMobBannerLoaded) {
			//START ADMOB BANNER ADS
			AdsManager.instance.showAdmobBanner ();
			adsPanel.SetActive (true);
		}
		PlayerPrefs.SetInt ("playCounter", counter);
	}
}
