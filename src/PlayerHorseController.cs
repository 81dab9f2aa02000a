/*
 * Drives the player's horse and its race HUD. A coroutine calls HorseController.Run at random beat
 * intervals once triggerRun enables running. Update copies position, energy and speed into UI
 * widgets and ends timed power-ups. Trigger collisions collect pickups into GameManager counters
 * and saved totals. initHorse must run first: it finds the widgets and GameManager by name,
 * initialises camera following and sets initiated, which Update waits for. ActivateNitro and the
 * pickup handlers use the gameManager and nitroButton it finds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHorseController : MonoBehaviour
{
    private Slider raceProgressBar;
    private Slider energyBar;
    private Text coinText;
    private Text nitroText;
    private Text velocityText;
    private Button nitroButton;
    private CameraFollow cameraFollow;
    private GameManager gameManager;
    private HorseController horseController;
    /// <summary>
    /// Seconds left on each timed effect; Update counts them down and clears the matching flag when
    /// they run out.
    /// </summary>
    private float invincibleTimeout;
    private float energyBoostTimeout;
    private float nitroTimeout;
    private bool initiated;

    /// <summary>
    /// Range in seconds for the random wait between Run calls. With 0.2 to 0.4, this gives about
    /// 2.5 to 5 calls per second.
    /// </summary>
    public float beatIntervalMin = 0.2f;
    public float beatIntervalMax = 0.4f;

    private bool isRun = false;

    void Start()
    {
        // Also fetched here so the coroutine works before initHorse runs.
        horseController = GetComponent<HorseController>();
       
       StartCoroutine("Run");

    }
	
	private IEnumerator Run()
    {

        while (true)
        {
            // The loop keeps running while stopped and only skips the Run call, so triggerRun and
            // stopRun switch running on and off without restarting the coroutine.
            if (horseController.inputEnabled && isRun)
            {
                horseController.Run();
            }

            float beatInterval = Random.Range(beatIntervalMin, beatIntervalMax);
            yield return new WaitForSeconds(beatInterval);
            
        }
    }

    public void triggerRun(){

        print("BGIN RUN PLAYER");
        isRun = true;
    }

    public void stopRun(){
        isRun = false;
    }

	public void initHorse() {

		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		
		horseController = GetComponent<HorseController>();
		
		raceProgressBar = GameObject.Find("Race Progress Bar").GetComponent<Slider>();
		
		energyBar = GameObject.Find("Energy Bar").GetComponent<Slider>();
		
		coinText = GameObject.Find("Coin").GetComponent<Text>();
		
		nitroText = GameObject.Find("Nitro Count").GetComponent<Text>();
		
		velocityText = GameObject.Find("Velocity").GetComponent<Text>();
		nitroButton = GameObject.Find ("Nitro Button").GetComponent<Button>();

		cameraFollow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
		// Camera following is initialised before resetStat reads the start position.
		cameraFollow.initCameraFollow();
		resetStat();
		initiated = true;
	}

    public void resetStat()
    {
        if (raceProgressBar != null)
        {
			// The bar spans from the current x to the x of the object tagged Finish. Example:
			// start 0, finish 200, horse at 50 fills a quarter of the bar.
			raceProgressBar.minValue = this.transform.position.x;
            raceProgressBar.maxValue = GameObject.FindWithTag("Finish").transform.position.x;
            raceProgressBar.value = raceProgressBar.minValue;
        }

        if (energyBar != null)
        {
            energyBar.maxValue = horseController.maxEnergy;
            energyBar.value = energyBar.maxValue;
        }

        if (coinText != null)
        {
            coinText.text = gameManager.currentCoin.ToString();
        }

        if (nitroText != null)
        {
            nitroText.text = gameManager.currentNitro.ToString();
        }

        if (gameManager.currentNitro < 1)
        {
            nitroButton.interactable = false;
        }
    }

    void Update()
    {   
		if(initiated){

        if (raceProgressBar != null)
        {
            raceProgressBar.value = transform.position.x;
        }

        if (energyBar != null)
        {
            energyBar.value = horseController.currentEnergy;
        }

        if (velocityText != null)
        {
            // Shows horizontal velocity times 10, rounded up. Example: 3.14 becomes 31.4, which
            // displays as 32.
            velocityText.text = (Mathf.Ceil(rigidbody2D.velocity.x * 10)).ToString();
        }

        // The clear runs on the frame where this frame's deltaTime would take the remaining time
        // to zero or below, before the decrement further down. A timeout still at its initial 0
        // also passes the test, so the flag is held false every frame until a pickup sets the
        // timeout.
        if (invincibleTimeout >= 0 && (invincibleTimeout - Time.deltaTime) <= 0)
        {
            horseController.isInvincible = false;
            GetComponent<Animator>().SetBool("isInvicicle", horseController.isInvincible);
        }

        if (energyBoostTimeout >= 0 && (energyBoostTimeout - Time.deltaTime) <= 0)
        {
            horseController.isEnergyBoost = false;
        }

        // When nitro ends, the button is re-enabled only if nitro is still in stock.
        if (nitroTimeout >= 0 && (nitroTimeout - Time.deltaTime) <= 0)
        {
            horseController.isNitroActive = false;
            if (gameManager.currentNitro > 0)
            {
                nitroButton.interactable = true;
            }
        }

        // Counts down only while positive. Example: 3 seconds at 60 frames per second lasts about
        // 180 frames.
        if (invincibleTimeout > 0)
        {
            invincibleTimeout -= Time.deltaTime;
        }

        if (energyBoostTimeout > 0)
        {
            energyBoostTimeout -= Time.deltaTime;
        }

        if (nitroTimeout > 0)
        {
            nitroTimeout -= Time.deltaTime;
        }
		}
    }

    /// <summary>
    /// Needs input enabled, at least one nitro and no nitro already active. It spends one nitro,
    /// disables the button and runs the effect for 3 seconds.
    /// </summary>
    public void ActivateNitro()
    {
        if (horseController.inputEnabled == false)
        {
            return;
        }

        if (gameManager.currentNitro < 1)
        {
            return;
        }

        if (horseController.isNitroActive)
        {
            return;
        }

        horseController.isNitroActive = true;
        nitroButton.interactable = false;
        gameManager.currentNitro--;

        if (nitroText != null)
        {
            nitroText.text = gameManager.currentNitro.ToString();
        }

        nitroTimeout = 3f;


        GameObject go = GameObject.Find("SFXBooster");
        // The booster clip is played through this horse's own AudioSource unless sound is muted.
        if (go != null && !MusicManager.instance.isMute){
            AudioSource audio = go.GetComponent<AudioSource>();
            this.GetComponent<AudioSource>().PlayOneShot(audio.clip);
        }


    }

	/// <summary>
	/// Gives a 2.5-second nitro effect without spending stock or checking for an active nitro, so
	/// an active nitro gets its timer reset to 2.5. The button is left unchanged.
	/// </summary>
	public void ACtivateBoost() {
		if (horseController.inputEnabled == false)
		{
			return;
		}
		
		horseController.isNitroActive = true;
			
		nitroTimeout = 2.5f;

		
		GameObject go = GameObject.Find("SFXBooster");
		if (go != null && !MusicManager.instance.isMute){
			AudioSource audio = go.GetComponent<AudioSource>();
			this.GetComponent<AudioSource>().PlayOneShot(audio.clip);
		}
	
	}


    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Coin")
        {
            gameManager.currentCoin++;

            if (coinText != null)
            {
                coinText.text = gameManager.currentCoin.ToString();
            }

            Destroy(coll.gameObject);

            GameObject go = GameObject.Find("SFXCoin");
            if (go != null && !MusicManager.instance.isMute){
                AudioSource audio = go.GetComponent<AudioSource>();
                this.GetComponent<AudioSource>().PlayOneShot(audio.clip);
            }

            // Lifetime total kept across games. The else-if chain requests only the highest tier
            // reached; because the total rises by one per pickup, each lower tier was already
            // requested as the count passed it.
            PlayerPrefs.SetInt ("collectedCoin",PlayerPrefs.GetInt("collectedCoin") + 1);

            if(PlayerPrefs.GetInt("collectedCoin") >= 1000){
                AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Collect_1000_coins);
            }else  if(PlayerPrefs.GetInt("collectedCoin") >= 100){
                AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Collect_100_coins);
            }else  if(PlayerPrefs.GetInt("collectedCoin") >= 10){
                AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Collect_10_coins);
            }


        }

        if (coll.gameObject.tag == "Invincible")
        {
            horseController.isInvincible = true;
            invincibleTimeout = 3f;

            Destroy(coll.gameObject);

            GetComponent<Animator>().SetBool("isInvicicle", horseController.isInvincible);

            GameObject go = GameObject.Find("SFXCount");
            if (go != null && !MusicManager.instance.isMute){
                AudioSource audio = go.GetComponent<AudioSource>();
                this.GetComponent<AudioSource>().PlayOneShot(audio.clip);
            }

        }

        if (coll.gameObject.tag == "Nitro")
        {
            // Going from zero to one nitro makes the button usable again.
            if (gameManager.currentNitro < 1)
            {
                nitroButton.interactable = true;
            }

            gameManager.currentNitro++;

            if (nitroText != null)
            {
                nitroText.text = gameManager.currentNitro.ToString();
            }

            Destroy(coll.gameObject);

            PlayerPrefs.SetInt ("collectedNitro",PlayerPrefs.GetInt("collectedNitro") + 1);
            
            if(PlayerPrefs.GetInt("collectedNitro") >= 1000){
                AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Collect_1000_Nitros);
            }else  if(PlayerPrefs.GetInt("collectedNitro") >= 100){
                AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Collect_100_Nitros);
            }else  if(PlayerPrefs.GetInt("collectedNitro") >= 10){
                AchivementManager.instance.unlockAchievement(AchivementManager.ACHIEVEMENT.Collect_10_Nitros);
            }
        }

        
        if (coll.gameObject.tag == "Energy")
        {
            horseController.isEnergyBoost = true;
            // Refills energy to the maximum and marks the boost for 3 seconds.
            horseController.currentEnergy = horseController.maxEnergy;
            energyBoostTimeout = 3f;

            Destroy(coll.gameObject);

            GameObject go = GameObject.Find("SFXCoin");
            if (go != null && !MusicManager.instance.isMute){
                AudioSource audio = go.GetComponent<AudioSource>();
                this.GetComponent<AudioSource>().PlayOneShot(audio.clip);
            }

        }

        if (coll.gameObject.tag == "Booster")
        {
            // The added nitro is spent at once by ActivateNitro, leaving the count unchanged. If
            // nitro is already active or input is off, the added nitro stays in stock.
            gameManager.currentNitro += 1;
            ActivateNitro();
            if (nitroText != null)
            {
                nitroText.text = gameManager.currentNitro.ToString();
            }
            Destroy(coll.gameObject);
        }
		

    }
}
