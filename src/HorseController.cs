/*
 * Drives one racing horse's 2D physics and animation. It also tracks energy, hurt and finish
 * states. Run and Jump spend energy per tap and are refused while airborne, hurt, input-disabled
 * or low on energy; Update refills energy over time. Colliding with a Floor ends a jump, and an
 * Obstacle trigger stuns the horse for one second. Leaving the Finish trigger records timing and
 * rank in GameData. For the player horse, it then opens the score screen one second later.
 */
using UnityEngine;

public class HorseController : MonoBehaviour
{

    public bool inputEnabled = false;
    public float jumpForce = 200.0f;
    public float forwardAcceleration = 1.0f;
    public float forwardVelocityLimit = 10.0f;
    public float maxEnergy = 100.0f;
    /// <summary>
    /// Refilled to maxEnergy by reset and regenerated in Update up to that cap.
    /// </summary>
    public float currentEnergy = 0.0f;
    public float energyDepletionRatePerTap = 2.0f;
    public float energyRecoveryRatePerSecond = 0.5f;
    public bool isInvincible = false;
    public bool isEnergyBoost = false;
    public bool isNitroActive = false;

    private bool isInTheAir;
    private bool isHurt;
    /// <summary>
    /// Seconds of stun left after hitting an obstacle; counts down in Update.
    /// </summary>
    private float hurtTimeout;

    private Animator animator;

    private float startRaceTime;
    private float endRaceTime;

    /// <summary>
    /// Time.time at which, for horse 1, the score UI is shown after crossing the finish.
    /// </summary>
    private float finisihTime;

    private bool isFinish = false;


    private Vector2 initialRigifBodyPosition;

    void Start () {
        initialRigifBodyPosition = this.GetComponent<Rigidbody2D>().position; 	
		// Run from Start, so every horse begins grounded, unhurt, at full energy and at rest.
		reset();
		animator = this.GetComponent<Animator>();
	}

    public void reset()
    {
        isInTheAir = false;
        isHurt = false;
        isFinish = false;
        this.currentEnergy = this.maxEnergy;
        this.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, 0.0f);
    }

    void Update () 
	{
        if (currentEnergy < maxEnergy)
        {
            // For example, at 0.6 per second an energy of 50 regains about 0.01 in a 60 fps frame.
            currentEnergy += energyRecoveryRatePerSecond * Time.deltaTime;
        }

        if (currentEnergy > maxEnergy)
        {
            currentEnergy = maxEnergy;
        }

		// Clears the stun on the frame the countdown crosses zero. For example, 1.0 s at 0.02 s
		// frames ends after about 50 frames. While the timeout sits at 0, this also runs every
		// frame and keeps isHurt false.
		if (hurtTimeout >= 0 && hurtTimeout - Time.deltaTime <= 0)
		{
			isHurt=false;
		    animator.SetBool("isBlinked",isHurt);
		}

        if(hurtTimeout>0)
		    hurtTimeout -= Time.deltaTime;


        // Only horse 1 acts here and clears isFinish. Rival horses keep isFinish true, which also
        // keeps nitro off for them in FixedUpdate.
        if(isFinish && Time.time > finisihTime)
		{
            if (this.name == "horse number 1")
            {
                GameManager gameManagerComponent = GameObject.FindObjectOfType<GameManager>();
                gameManagerComponent.finishRace();
                // Credits the coins collected in this race to GameData.
                GameData.instance.getFreeCoin(gameManagerComponent.currentCoin);
                GameObject.Find("GameStateController").GetComponent<GameStateController>().showUIScore();
                isFinish =false;
            }
		}
	}
    void FixedUpdate()
    {
        // Nitro pushes only while grounded, unhurt and not finished. It adds 27% of the
        // acceleration per physics step, up to 10% over the normal limit (a limit of 10 gives a
        // cap of 11).
        if (isNitroActive && !isHurt && !isInTheAir & !(isFinish))
        {
            Vector2 velocity = this.GetComponent<Rigidbody2D>().velocity;
            velocity.x = Mathf.Clamp(velocity.x + (forwardAcceleration * 0.27f), 0.0f, forwardVelocityLimit * 1.1f);
            GetComponent<Rigidbody2D>().velocity = velocity;
        }

        animator.SetFloat("velocity", this.GetComponent<Rigidbody2D>().velocity.x);
            
    }
    public void walk()
    {
        Vector2 velocity = this.GetComponent<Rigidbody2D>().velocity;
        // Used by the feeding sequence. It ignores input, energy and the horse's own stats, adding
        // 1.6 per call up to a cap of 7.
        velocity.x = Mathf.Clamp(velocity.x + 1.6f, 0.0f, 7.0f);
        GetComponent<Rigidbody2D>().velocity = velocity;


        GameObject soundEffectRun = GameObject.Find("SFXRun");
        if (soundEffectRun && !MusicManager.instance.isMute)
        {
            GetComponent<AudioSource>().PlayOneShot(soundEffectRun.GetComponent<AudioSource>().clip);
        }

    }
    public void Run()
    {
        if (!inputEnabled)
        {
            return;
        }

        if (isInTheAir)
        {
            return;
        }

        if (isHurt)
        {
            return;
        }

        if (this.GetComponent<Rigidbody2D>().velocity.x >= forwardVelocityLimit)
        {
            return;
        }

        // A tap needs more energy than it costs. For example, 1.0 left with a cost of 1.1 is
        // refused.
        if (currentEnergy <= energyDepletionRatePerTap)
        {
            return;
        }

        // Energy boost makes taps free.
        if (!isEnergyBoost && currentEnergy > 0)
        {
            currentEnergy -= energyDepletionRatePerTap;
        }

        Vector2 velocity = this.GetComponent<Rigidbody2D>().velocity;
        // Speed never goes negative and never passes forwardVelocityLimit from taps alone.
        velocity.x = Mathf.Clamp(velocity.x + forwardAcceleration, 0.0f, forwardVelocityLimit);
        GetComponent<Rigidbody2D>().velocity = velocity;

        GameObject soundEffectRun = GameObject.Find("SFXRun");
        if (soundEffectRun && !MusicManager.instance.isMute)
        {
            GetComponent<AudioSource>().PlayOneShot(soundEffectRun.GetComponent<AudioSource>().clip);
        }
    }
    public void Jump()
    {
        if (!inputEnabled)
        {
            return;
        }

        if (isInTheAir)
        {
            return;
        }

        if (isHurt)
        {
            return;
        }

        if (currentEnergy <= energyDepletionRatePerTap)
        {
            return;
        }

        if (!isEnergyBoost && currentEnergy > 0)
        {
            currentEnergy -= energyDepletionRatePerTap;
        }

        // Set before the force is applied. Only touching a Floor-tagged collider clears it again,
        // so a horse that never lands cannot jump again.
        isInTheAir = true;
        animator.SetBool("isInTheAir", isInTheAir);
        this.GetComponent<Rigidbody2D>().AddForce( new Vector2(0, jumpForce) );

        GameObject soundEffectJump = GameObject.Find("SFXJump");
        if (soundEffectJump && !MusicManager.instance.isMute)
        {
            GetComponent<AudioSource>().PlayOneShot(soundEffectJump.GetComponent<AudioSource>().clip);
        }
    }

    void OnCollisionEnter2D(Collision2D coll) 
    {
        if(coll.gameObject.tag == "Floor") 
        {                       
            isInTheAir = false;
            animator.SetBool("isInTheAir", isInTheAir);
        }
    }

    void OnTriggerEnter2D(Collider2D coll) 
    {   
        if (coll.gameObject.tag == "Obstacle" && !isInvincible)
        {               
            // The stun zeroes velocity and places the horse 0.5 units to the right of the
            // obstacle's x. Run and Jump are blocked for one second.
            this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			isHurt = true;
			hurtTimeout = 1.0f;
			this.transform.position = new Vector2(coll.transform.position.x + 0.5f, this.transform.position.y);
		    animator.SetBool("isBlinked",isHurt);

            GameObject soundEffectObstacle = GameObject.Find("SFXObstacle");
            if (soundEffectObstacle && !MusicManager.instance.isMute)
            {
                GetComponent<AudioSource>().PlayOneShot(soundEffectObstacle.GetComponent<AudioSource>().clip);
            }
        }
    }

	void OnTriggerExit2D(Collider2D coll)  
	{
		if( coll.gameObject.tag == "Finish")
		{
            // Crossing the finish halves forward speed, drops vertical speed and disables input
            // and nitro.
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(this.GetComponent<Rigidbody2D>().velocity.x * 0.5f, 0.0f); 
            inputEnabled = false;
            isFinish = true;
            finisihTime =Time.time + 1.0f;
			isNitroActive = false;
            // The end time is recorded before the horse is handed to GameData.
            recordEndRaceTime();
			GameData.instance.setHorseDuration(this);
			GameData.instance.setHorseRank(this);
			if(this.name == "horse number 1")
			{
				MusicManager.instance.PlayBGMGameOver();

				print("ranking "+GameData.instance.horseRank[0]);
				// A rank value of 1 in the first slot plays the win sound; any other value plays
				// the fail sound.
				if (GameData.instance.horseRank[0] == 1)
				{	
					GameObject soundEffectWon = GameObject.Find("SFXWin");
					if (soundEffectWon && !MusicManager.instance.isMute)
					{
						GetComponent<AudioSource>().PlayOneShot(soundEffectWon.GetComponent<AudioSource>().clip);
					}
				}
				else
				{
					GameObject soundEffectFail = GameObject.Find("SFXFail");
					if (soundEffectFail && !MusicManager.instance.isMute)
					{
						GetComponent<AudioSource>().PlayOneShot(soundEffectFail.GetComponent<AudioSource>().clip);
					}
				}	

			}

			GameObject uiScoreGameObject = GameObject.Find("UIScore");
			if( uiScoreGameObject != null && uiScoreGameObject.activeInHierarchy) 
			{
				// Marks an open score screen as stale so it picks up the newly finished horse.
				uiScoreGameObject.GetComponent<UIScoreController>().isUpdated = false;
			}
		}
	}

    public void recordStartRaceTime()
    {
        startRaceTime = Time.time;
    }

    public void recordEndRaceTime()
    {
        endRaceTime = Time.time;
    }

    public float getRaceDuration()
    {
        // Both times start at 0, so a horse that never started or finished reports 0 or a negative
        // value.
        return endRaceTime - startRaceTime;
    }
}
