/*
 * Builds the five racing horses and places them on the track. It also runs the race states (start,
 * begin, feeding, stop) and counts coins and nitro. initHorses creates the horses from prefabs and
 * sets their stats from GameData levels. StartRace then calls it lazily the first time and resets
 * positions, nitro, the camera and the button listeners. beginRace enables input and starts the
 * clock. startFeeding hands Update a four-second timed walk-and-jump sequence for horse 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Indexed with horseType - 1, so horse types run from 1 to 9. Each type selects the
	/// "horses/pony" prefab suffix stored at that index.
	/// </summary>
	int[] mappingHorseType = new int[] {4,5,1,7,8,2,6,3,9};
	public int currentCoin;
	public int currentNitro;
	public int initialNitro;
	/// <summary>
	/// Intentionally empty.
	/// </summary>
	public void Restart () 
	{
        
	}
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void Start()
	{	
	}

    /// <summary>
    /// Filled by StartRace on the first call or by StopRace. Stays null until then, so beginRace
    /// must not run first.
    /// </summary>
    private HorseController[] horses;
    private PlayerHorseController playerHorse;

    public float startTime;
    public float endTime;
    public float feedCounter;

    /// <summary>
    /// Time since the last automatic walk step during feeding; reset to 0 after each step.
    /// </summary>
    private float counterFeedRun;

    public void initHorses()
    {
        // Horse 1 is always the player; horses 2 to 5 are rivals with random types.
        for (int i = 1; i <= 5; i++) { 
        float horseStartingPositionX = -3.95f;
        float horseStartingPositionY = -0.44f;
        float horsePositionOffsetX = 0.10500002f;
        float horsePositionOffsetY = -0.5025f;

		int horseType= 1;
		if (i == 1) {
			horseType = GameData.instance.getPlayerHorseType();
			print ("Map Type " + GameData.instance.level);
			print ("player Horse Type " + horseType);
		} else
		{
			horseType = GameData.instance.getRandomHorseType(i);
		}

            
        // horseType 1 reads index 0 of the table, so a type outside 1 to 9 would index out of
        // range.
        GameObject horsePrefab = Resources.Load("horses/pony"+mappingHorseType[horseType-1]) as GameObject;
        GameObject horse = Instantiate (horsePrefab) as GameObject;
        horse.transform.parent = GameObject.Find("Horses").transform;
        if(i == 1)
        {
            horse.AddComponent<PlayerHorseController>();
            horse.tag = "Player";
        }
        else
        {
            horse.AddComponent<RivalHorseController>();
        }
        // Setting a component's name renames its GameObject. The resulting "horse number N" is how
        // other code finds horse 1 and matches positions in StartRace.
        horse.GetComponent<HorseController>().name = "horse number " + i;
        // Each horse gets its own physics layer "Horse i" and its own sprite sorting layer "Horse"
        // + i, applied to every descendant sprite.
        horse.layer = LayerMask.NameToLayer("Horse " + i);
        // Horses are staggered per index. For example, i = 3 gives x = -3.95 + 2·0.105 = -3.74 and
        // y = -0.44 + 2·(-0.5025) = -1.445.
        horse.transform.position = new Vector3(horseStartingPositionX + (i-1)*horsePositionOffsetX, horseStartingPositionY + (i-1)*horsePositionOffsetY, horse.transform.position.z);
        GameObjectUtil.IterateChildren(horse, //parentGameObject
              (child) => { //handler delegate function
                  SpriteRenderer spriteRendererComponent = child.GetComponent<SpriteRenderer>();
                  // Every child is assumed to carry a SpriteRenderer.
                  spriteRendererComponent.sortingLayerName = "Horse" + i;
              },true); //recursive 

        float horseBaseAcceleration = GameData.instance.horseBaseAcceleration;
        float horseBaseSpeed = GameData.instance.horseBaseTopSpeed;
        float horseBaseJump=GameData.instance.horseBaseJumpForce;
        float horseBaseMaximumEnergy = GameData.instance.horseBaseMaxEnergy;
        
        float horseIncAccelerationPerLevel = GameData.instance.horseIncAccelerationPerLevel;
        float horseIncSpeedPerLevel = GameData.instance.horseIncSpeedPerLevel;
        float horseIncJumpPerLevel = GameData.instance.horseIncJumpPerLevel;
        float horseIncMaximumEnergyPerLevel = GameData.instance.horseIncMaxEnergyPerLevel;

        
        // The list holds the speed, jump and energy levels for this horse type, in that order.
        List<int> horseSelectedLevel=GameData.instance.getCurrentSpeedJumpEnergyLevel(horseType);
		int horseSelectedLevelSpeed = horseSelectedLevel[0];
		int horseSelectedLevelJump = horseSelectedLevel[1];
		int horseSelectedLevelEnergy = horseSelectedLevel[2];
        // Each stat is base plus level times increment. For example, base 1, speed level 2 and
        // increment 0.5 give an acceleration of 2. Speed level drives both acceleration and top
        // speed.
        horse.GetComponent<HorseController>().forwardAcceleration = horseBaseAcceleration + (horseSelectedLevelSpeed) * horseIncAccelerationPerLevel;
        horse.GetComponent<HorseController>().forwardVelocityLimit = horseBaseSpeed + (horseSelectedLevelSpeed) * horseIncSpeedPerLevel;
        horse.GetComponent<HorseController>().jumpForce = horseBaseJump + (horseSelectedLevelJump) * horseIncJumpPerLevel;
        horse.GetComponent<HorseController>().maxEnergy = horseBaseMaximumEnergy + (horseSelectedLevelEnergy) * horseIncMaximumEnergyPerLevel;
        horse.GetComponent<HorseController>().energyDepletionRatePerTap = 1.1f;
        horse.GetComponent<HorseController>().energyRecoveryRatePerSecond = 0.6f;
        if (i == 1)
        {
            // Index -99 always passes the check in attachAccessories, so the player arrow is
            // always attached.
            attachAccessories(-99, "arrowPlayer", horse);
            
            // Accessories are attached to specific named bones of the player's rig. Boots (3) and
            // shoes (9) go on all four legs.
            GameObjectUtil.IterateChildren(horse, //parentGameObject
              (child) => { //handler delegate function
                  if (child.name == "pony1_body")
                  {
                      attachAccessories(5, "saddle", child);
                      attachAccessories(11, "specialsaddle", child);
                      attachAccessories(0, "jetpack", child);
                  }
                  else if (child.name == "pony1_R-bleg3")
                  {
                      attachAccessories(3, "boothRRear", child);
                      attachAccessories(9, "shoesRRear", child);
                  }
                  else if (child.name == "pony1_head")
                  {
                      attachAccessories(1, "clown", child);
                      attachAccessories(7, "feather", child);
                      attachAccessories(2, "hat", child);
                      attachAccessories(8, "unicorn", child);
                      attachAccessories(4, "bell", child);
                      attachAccessories(10, "ribbon", child);
                  }
                  else if (child.name == "pony1_tail")
                  {
                      attachAccessories(6, "ribbon1", child);
                      attachAccessories(12, "ribbon2", child);
                  }
                  else if (child.name == "pony1_L-bleg3")
                  {
                      attachAccessories(3, "boothLRear", child);
                      attachAccessories(9, "shoesLRear", child);
                  }
                  else if (child.name == "pony1_L-fleg2")
                  {
                      attachAccessories(3, "boothLFront", child);
                      attachAccessories(9, "shoesLFront", child);
                  }
                  else if (child.name == "pony1_R-fleg1")
                  {
                      attachAccessories(3, "boothRFront", child);
                      attachAccessories(9, "shoesRFront", child);
                  }
              },true); //recursive 
        }

        // Every horse gets its own AudioSource, which HorseController uses for PlayOneShot.
        horse.AddComponent<AudioSource>();
        }
    }

    private void attachAccessories(int index, string acessoriesname, GameObject parent)
    {
        // An accessory is shown when its "Equipped" pref is positive. Index 0 also shows when it
        // has been bought, and index -99 always shows. By operator precedence this reads A || ((B
        // && C) || D).
        if (PlayerPrefs.GetInt("AccessoriesEquipped#" + index) > 0
            || (index == 0 && PlayerPrefs.GetInt("AccessoriesBought#0") > 0 ||(index == -99 )))
        {
            GameObject accessoriesPrefab = Resources.Load("accessories/" + acessoriesname) as GameObject;
            GameObject accessories = Instantiate(accessoriesPrefab) as GameObject;
            // The false argument keeps the prefab's local position, rotation and scale relative to
            // the new parent bone.
            accessories.transform.SetParent(parent.transform, false);
        }
    }

    public void StartRace()
    {
		// Captures the player horse's experience before the race, so a later screen can compare
		// against it.
		previousPonyExperience = GameData.instance.getHorseExperiencPoint(GameData.instance.getPlayerHorseType());
        GameData.instance.resetHorseRannk();
        if(horses == null)
        {
            initHorses();
            // Horses are created only once; later calls reuse this array.
            horses = GameObject.FindObjectsOfType<HorseController>();
        }
        if(horses != null && horses.Length > 0)
        {
        for (int i = 0; i < horses.Length; i++) {
            horses[i].inputEnabled = false;

            float horseStartingPositionX = -3.95f;
            float horseStartingPositionY = -0.44f;
            float horsePositionOffsetX = 0.10500002f;
            float horsePositionOffsetY = -0.5025f;


          // The array order is not tied to horse numbers, so each horse is matched to its slot by
          // name. The slot gives the same staggered spot as in initHorses.
          for (int j = horses.Length; j >= 1; j--){
            if (horses [i].name == "horse number " + j) {
                    print (horses [i].name);
                    horses [i].transform.position = new Vector3 (horseStartingPositionX + (j - 1) * horsePositionOffsetX, horseStartingPositionY + (j - 1) * horsePositionOffsetY,  horses [i].transform.position.z);
                    // Zeroes velocity and refills energy so a restart begins from a standstill.
                    horses [i].reset ();
                    break;
                }
          }
        }
		currentCoin = 0;
		// Owning accessory 0 adds one extra nitro charge each race.
		currentNitro = initialNitro;
		if(PlayerPrefs.GetInt ("AccessoriesBought#0") > 0){
			currentNitro++;
		}
            playerHorse = GameObject.FindObjectOfType<PlayerHorseController>();
            // The player controller is looked up again each start, after the horses exist.
            playerHorse.initHorse();
		GameObject.Find ("Main Camera").GetComponent<CameraFollow> ().reset ();
        // Called on every start; the listeners are removed before they are added, so each is added once.
        initUIGameplayButtonTrigger();

        }

    }

	
   public void beginRace()
    {
        for (int i = 0; i < horses.Length; i++)
        {
            // Input stays disabled from StartRace until this call, so the race countdown cannot be
            // skipped.
            horses[i].inputEnabled = true;
            horses[i].recordStartRaceTime();
        }

        // Restores normal time so physics and Update-driven timers run.
        Time.timeScale = 1;
        MusicManager.instance.PlayBGMGamePlay();
        startTime = Time.time;
    }

    public void startFeeding()
    {
        MusicManager.instance.stopAllBGM();
        GameObject horse1 = GameObject.Find("horse number 1");
        if (horse1 != null)
        {
            horse1.GetComponent<HorseController>().inputEnabled = true;
            GameObject.FindObjectOfType<CameraFollow>().isFeeding = true;
            // Four seconds in total. Update auto-walks while more than 2 remain, then jumps and
            // ends feeding at 0.
            feedCounter = 4;
        }
    }

    public void Update()
    {
        if (GameObject.FindObjectOfType<CameraFollow>().isFeeding)
        {
            counterFeedRun += Time.deltaTime;
            feedCounter -= Time.deltaTime;
            // Steps come about every half second during the first two seconds. Starting from 4,
            // walks fire at roughly 3.5, 3.0 and 2.5 remaining; after 2 the horse just coasts.
            if (counterFeedRun > 0.5 && feedCounter > 2)
            {
                GameObject horse1 = GameObject.Find("horse number 1");
                horse1.GetComponent<HorseController>().walk();
                counterFeedRun = 0;
            }

            if (feedCounter <= 0)
            {
                GameObject.FindObjectOfType<CameraFollow>().isFeeding = false;
                GameObject.Find("GameStateController").GetComponent<GameStateController>().showUIFeeding();
                GameObject horse1 = GameObject.Find("horse number 1");
                // Jump only acts if the horse is grounded and has energy. Input was enabled in
                // startFeeding, so this call is not blocked by inputEnabled.
                horse1.GetComponent<HorseController>().Jump();
            }
        }
        else if (androidBackButtonEnabled && Input.GetKeyDown(KeyCode.Escape))
        {
            FindObjectOfType<GameStateController>().back();
        }
    }

    public void finishRace()
    {
        endTime = Time.time;
    }

    public void restartRace()
    {
        StartRace();
    }

    public void initUIGameplayButtonTrigger()
    {
        
        playerHorse = GameObject.FindObjectOfType<PlayerHorseController>();
        
        GameObject nitroButtonObject = GameObject.Find("Nitro Button");
        nitroButtonObject.GetComponent<Button>().onClick.RemoveListener(playerHorse.ActivateNitro);
        nitroButtonObject.GetComponent<Button>().onClick.AddListener(playerHorse.ActivateNitro);

        GameObject jumpButtonObject = GameObject.Find("Jump Button");
        jumpButtonObject.GetComponent<Button>().onClick.RemoveListener(GameObject.FindWithTag("Player").GetComponent<HorseController>().Jump);
        jumpButtonObject.GetComponent<Button>().onClick.AddListener(GameObject.FindWithTag("Player").GetComponent<HorseController>().Jump);
      
    }

    public void runPlayer()
    {
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<PlayerHorseController>().triggerRun();
        }
    }

    public void IdlePlayer()
    {
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<PlayerHorseController>().stopRun();
        }
    }

    public void StopRace()
    {
        // Covers stopping before any StartRace, by picking up whatever horses exist in the scene.
        if(horses == null)
        {
            horses = GameObject.FindObjectsOfType<HorseController>();
        }
        if(horses != null && horses.Length > 0)
        {
        for(int i =0; i< horses.Length; i++)
        {
            horses[i].inputEnabled = false;
        }
        MusicManager.instance.PlayBGMGameOver();
        }
    }
    public bool androidBackButtonEnabled =false;
	public int previousPonyExperience = 0;
}
