/*
 * Runs the car-selection menu: car prefabs sit in groups (skyCarPool), and the selected group and
 * car index pick the one shown as a preview. Stepping left or right wraps through cars and then
 * groups, builds a new preview copy and destroys the old one, then calls
 * actualizeButtonActivation_pool to refresh stats, UI and buy buttons. The unlock scan works out
 * group and car availability from PlayerPrefs and caches each prefab's name, color and stats into
 * its CarGameObject. Start restores the saved selection before it runs the scan. The refresh saves
 * the selection only when the car is available, so locked previews are not saved as the loaded
 * car.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Global script.
/// Activate the destination prefabs at start and destroy the preview bodys.
/// </summary>

public class carBodyManager : MonoBehaviour
{
	public GameObject originalSkyCar;
	/// <summary>
	/// Per-car entry: the prefab plus availability, and values cached from the prefab's
	/// PrefabDisplayedName and CarConfig by the unlock scan so UI and controllers can read them
	/// without fetching components again.
	/// </summary>
	[System.Serializable]
	public class CarGameObject
	{
		public GameObject car;
		public bool available;		
		[HideInInspector] public Material __originalMaterial;
		[HideInInspector] public string __displayedName;
		[HideInInspector] public Color __carUiColor;
		[HideInInspector] public float __maxSpeed;
		[HideInInspector] public float __maxBoostSpeed;
		[HideInInspector] public float __pointsDivider;
		[HideInInspector] public bool __carHasSkidTrail = true;
	}
	/// <summary>
	/// A group of cars that unlocks as a whole once PlayerPrefs.GetInt(key) is at least
	/// minKeyValue; __unlocked holds the result of the last scan.
	/// </summary>
	[System.Serializable]
	public class CarPools
	{
		public string poolName;
		public string key;
		public int minKeyValue;
		[HideInInspector] public bool __unlocked = false;
		public CarGameObject[] pool;
	}
	public CarPools[] skyCarPool;
	private CarGameObject[] skyCarList;

	/// <summary>
	/// Receives a trigger named after the current group's poolName on every refresh.
	/// </summary>
	public Animator GroupAnimator;
    /// <summary>
    /// Inspector or script flags, each handled once in Update and then reset.
    /// </summary>
    private bool leftBody;
	private bool rightBody;
    private GameObject replacement;
	private TransformPreDefine defined_transform;
    private Vector3 startBodyPosition;
    private Vector3 actualBodyPosition;
    private Vector3 targetBodyPosition;
	private int carID = 0;
    public string coinKey = "coins";
    [HideInInspector]
    public int __actualCoins = 0;
    public int carCost = 100;
    public CoinCounter cc;
    public CoinCounter cc_buyScreen;
	public carGameController carGameControllerScript;
	public CarController carControllerScript;
	public PowerUpBoost powerUpBoostScript;
	public TransformXtoText TXT;
	public Button buyButton;
	public Button videoBuyButton;
	public GameObject[] deactivateWhenCarIsAvailable;
	public GameObject deactivateIfGroupIsLocked;
	public GameObject activateIfGroupIsLocked;
    public Transform buyFxPrefab;
	private Animator unlockedAnimator; 
    public Material lockedMaterial;
    private MeshRenderer __actualMeshrenderer;
    private PrefabDisplayedName PDN;
    private CarConfig carConfiguration;
	public Text CarNameTextfield;
	public canvasImageColorManager canvasImageColor;
	public Text CarTopSpeedTextfield;
	public Text CarTopBoostTextfield;
	public Text PointsMultiplierTextField;
	public Text UnlockScoreTextField;

	[SerializeField]
	private int __actualBodyNr;

	[SerializeField]
	private int __actualGroup;
    
	/// <summary>
	/// Last selection that was available; refreshes update it and revertToLastValidVehicle returns
	/// to it.
	/// </summary>
	[SerializeField]
	private int __lastValidBodyNr;
	[SerializeField]
	private int __lastValidGroup;
	private int maxBodyNr;
	private int maxPoolNr;

	/// <summary>
	/// Inspector toggles handled in Update, each cleared after one frame.
	/// </summary>
	public bool unBuyThisCar = false;
	public bool BuyThisCar = false;
	public bool setUnlockOverride = false;
	public bool clearUnlockOverride = false;
    [SerializeField]
	public bool __unlockOverride = false;
	public bool __somethingIsBuyable = false;

	public string unlockedConfigString;
	public int __unlockedCarsCounter = 0;
	public WheelEffects[] _WheelEffects;
	public bool alterTextureIfLocked = false;
	private string unlockOverrideKey = "payed";
	private string carCounterKey = "unlockedCars";

    /// <summary>
    /// Start needs at least one group with at least one car; setBody_group clamps indices but
    /// cannot handle an empty array.
    /// </summary>
    void Start(){
		carID = PlayerPrefs.GetInt("LoadedCarID");
        __actualBodyNr = carID;
        __actualGroup =  PlayerPrefs.GetInt("LoadedCarGroup");

			// A stored value of 1 under unlockOverrideKey makes every group and car count as
			// unlocked in the scan.
			int setOverride = CryptoPlayerPrefs.GetInt(unlockOverrideKey);
			if(setOverride == 1){
				 __unlockOverride=true;
			}
        // This first refresh runs before the scan below fills the cached stats; the scan is called
        // with actualize true and refreshes again.
        setBody_group(__actualBodyNr, __actualGroup);

        unlockBuyedCars_Pool(true);
    }

	void Update(){
		if(leftBody){
			leftCar_pool();
			leftBody = false;
		}
		if(rightBody){
            rightCar_pool();
			rightBody = false;
		}
		if(unBuyThisCar){
			setBuyState(false);
			unBuyThisCar = false;
		}
		if(BuyThisCar){
			setBuyState(true);
			BuyThisCar = false;
		}
		// Writes the override, reads it back to set __unlockOverride, and rescans so group and car
		// availability follow the new value.
		if(setUnlockOverride){
			CryptoPlayerPrefs.SetInt(unlockOverrideKey, 1);
			setUnlockOverride = false;
			
			int setOverride = CryptoPlayerPrefs.GetInt(unlockOverrideKey);
			__unlockOverride=false;
			if(setOverride == 1){
				 __unlockOverride=true;
			}
            unlockBuyedCars_Pool(true);
		}
		if(clearUnlockOverride){
			CryptoPlayerPrefs.SetInt(unlockOverrideKey, 0);
			clearUnlockOverride = false;

			int setOverride = CryptoPlayerPrefs.GetInt(unlockOverrideKey);
			__unlockOverride=false;
			if(setOverride == 1){
				 __unlockOverride=true;
			}
            unlockBuyedCars_Pool(true);
		}
	}
    
	/// <summary>
	/// Writes 1 or 0 under the current prefab's name, the same key the unlock scan reads, and sets
	/// available to match.
	/// </summary>
	void setBuyState(bool state){
        int intState = 0;
		if(state == true){
            intState = 1;
        }

		string carKey = skyCarPool[__actualGroup].pool[__actualBodyNr].car.name;
		PlayerPrefs.SetInt(carKey,intState);
		skyCarPool[__actualGroup].pool[__actualBodyNr].available = state;

		actualizeButtonActivation_pool();
	}

	void FixedUpdate(){
	
	}

	/// <summary>
	/// Uses the indices without clamping; they hold values set by an earlier refresh of an
	/// available car.
	/// </summary>
	public void revertToLastValidVehicle(){
        __actualBodyNr = __lastValidBodyNr;
        __actualGroup = __lastValidGroup;
        nextBody_pool();
    }

	/// <summary>
	/// Pushes the current car's cached stats to each linked controller that is assigned; skid
	/// trails on every WheelEffects follow the car's flag.
	/// </summary>
	public void actualizeCarConfiguration(){
		if(carGameControllerScript != null){
			carGameControllerScript.targetSpeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;
		}
		if(powerUpBoostScript != null){
			powerUpBoostScript.ActiveBoostSpeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxBoostSpeed;
			powerUpBoostScript.__originalTopspeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;
			powerUpBoostScript.__originalCarMaxSpeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;	
		}
		if(carControllerScript != null){
			carControllerScript.m_Topspeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;	
		}
		if(TXT != null){
			TXT.PointsScaleFaktor = skyCarPool[__actualGroup].pool[__actualBodyNr].__pointsDivider;
		}
		if(_WheelEffects != null){
			foreach(WheelEffects we in _WheelEffects){
				we.allowSkid = skyCarPool[__actualGroup].pool[__actualBodyNr].__carHasSkidTrail;
			}
		}
	}

	/// <summary>
	/// Clamps both indices into range before showing the car, e.g. group 5 with 3 groups becomes 2,
	/// and id -1 becomes 0.
	/// </summary>
	void setBody_group(int id, int group){
		maxPoolNr = skyCarPool.Length-1;
		if(group > maxPoolNr){group = maxPoolNr;}
		if(group < 0 ){group = 0;}
		int maxBodyInGroup = skyCarPool[group].pool.Length-1;
		if(id > maxBodyInGroup){id = maxBodyInGroup;}
		if(id < 0 ){id = 0;}
        __actualBodyNr = id;
        __actualGroup = group;
		nextBody_pool();
	}
	
	public void rightCar(){
		rightCar_pool();
	}
	public void leftCar(){
		leftCar_pool();
	}
	/// <summary>
	/// Steps forward and wraps to the next group; with group sizes [3,2], group 0 car 2 goes to
	/// group 1 car 0, and group 1 car 1 goes back to group 0 car 0.
	/// </summary>
	public void rightCar_pool(){
		__actualBodyNr++;
		maxBodyNr = skyCarPool[__actualGroup].pool.Length-1;
		if(__actualBodyNr > maxBodyNr){
			__actualBodyNr = 0;
			__actualGroup++;
			maxPoolNr = skyCarPool.Length-1;
			if(__actualGroup > maxPoolNr){
            	__actualGroup = 0;
        	}
			__actualBodyNr = 0;
		}		
		nextBody_pool();
	}

    /// <summary>
    /// Steps back and wraps to the last car of the previous group; from group 0 car 0 with sizes
    /// [3,2] it goes to group 1 car 1.
    /// </summary>
    public void leftCar_pool(){
        __actualBodyNr--;
		maxBodyNr = skyCarPool[__actualGroup].pool.Length-1;
		// Pulls an index that is too large, such as one left over from a longer group, back to the
		// last car.
		if(__actualBodyNr > maxBodyNr){
			__actualBodyNr = maxBodyNr;
		}
		if(__actualBodyNr < 0){
			__actualBodyNr = maxBodyNr;
			__actualGroup--;
			maxPoolNr = skyCarPool.Length-1;
			if(__actualGroup < 0){
            	__actualGroup = maxPoolNr;
        	}
			maxBodyNr = skyCarPool[__actualGroup].pool.Length-1;
			__actualBodyNr = maxBodyNr;
		}
        nextBody_pool();
    }

    /// <summary>
    /// The prefab must carry a TransformPreDefine; its position, look direction and scale set the
    /// preview's local placement under the old preview's parent.
    /// </summary>
    private void nextBody_pool(){
		replacement = Instantiate(skyCarPool[__actualGroup].pool[__actualBodyNr].car);
        replacement.transform.parent = originalSkyCar.transform.parent;
			defined_transform = replacement.GetComponent<TransformPreDefine>();
            targetBodyPosition = defined_transform.Position;
        	replacement.transform.localPosition = targetBodyPosition;
            replacement.transform.localRotation = Quaternion.LookRotation(defined_transform.LookRotation);
            replacement.transform.localScale = defined_transform.Scale;
			replacement.SetActive(true);
        // Destroy is deferred to the end of the frame, so originalSkyCar is swapped to the new
        // copy right away.
        Destroy (originalSkyCar);

        originalSkyCar = replacement;
		
		// The refresh below uses the new preview, so it must run after originalSkyCar is swapped.
		carID = __actualBodyNr;
		actualizeButtonActivation_pool();
	}
	/// <summary>
	/// Swaps the preview to any group and car without touching the selection indices, carID or the
	/// UI refresh; indices are not clamped.
	/// </summary>
	public void fastSelCarBody(int group, int id){
		replacement = Instantiate(skyCarPool[group].pool[id].car);
        replacement.transform.parent = originalSkyCar.transform.parent;
			defined_transform = replacement.GetComponent<TransformPreDefine>();
            targetBodyPosition = defined_transform.Position;
        	replacement.transform.localPosition = targetBodyPosition;
            replacement.transform.localRotation = Quaternion.LookRotation(defined_transform.LookRotation);
            replacement.transform.localScale = defined_transform.Scale;
			replacement.SetActive(true);
        Destroy (originalSkyCar);

        originalSkyCar = replacement;
	}
    public void buyCarWithCoin(){
		buyCarWithCoin_pool();
	}
    /// <summary>
    /// Coins come from PlayerPrefs each time; e.g. 150 coins and carCost 100 unlock the car and
    /// save 50, while an owned car or too few coins only logs.
    /// </summary>
    public void buyCarWithCoin_pool(){
        __actualCoins = PlayerPrefs.GetInt(coinKey);
		bool unlockThisCar = !skyCarPool[__actualGroup].pool[__actualBodyNr].available;
        if(carCost <= __actualCoins){
            if(unlockThisCar == true){
                __actualCoins -= carCost;
				skyCarPool[__actualGroup].pool[__actualBodyNr].available = true;
                // Marks the car owned under its prefab name, which later scans read as value > 0.
                PlayerPrefs.SetInt(skyCarPool[__actualGroup].pool[__actualBodyNr].car.name,1);
                PlayerPrefs.SetInt(coinKey, __actualCoins);
                cc.actualize();
                cc_buyScreen.actualize();
                Debug.Log(skyCarPool[__actualGroup].pool[__actualBodyNr].car.name+" was purchased.");
                if(buyFxPrefab != null){
                    Instantiate(buyFxPrefab, originalSkyCar.transform.position, Quaternion.identity);
                }
            }else{
                Debug.Log("Buy failed. Already purchased.");
            }
        }else{
            Debug.Log("Buy failed. Not enough coins.");
        }
        actualizeButtonActivation_pool();
    }
	/// <summary>
	/// Unlocks the current car without checking or spending coins; the coin counters are still
	/// refreshed.
	/// </summary>
	public void buyCarWithAdd(){
		bool unlockThisCar = !skyCarPool[__actualGroup].pool[__actualBodyNr].available;
        if(unlockThisCar == true){
            skyCarPool[__actualGroup].pool[__actualBodyNr].available = true;
            PlayerPrefs.SetInt(skyCarPool[__actualGroup].pool[__actualBodyNr].car.name,1);
            cc.actualize();
            cc_buyScreen.actualize();
            Debug.Log(skyCarPool[__actualGroup].pool[__actualBodyNr].car.name+" was purchased.");
            if(buyFxPrefab != null){
                Instantiate(buyFxPrefab, originalSkyCar.transform.position, Quaternion.identity);
			}
        }else{
            Debug.Log("Buy failed. Already purchased.");
        }
        actualizeButtonActivation_pool();
    }
    private void unlockBuyedCars(bool actualize){
        unlockBuyedCars_Pool(actualize);
    }
    /// <summary>
    /// Runs the same scan as unlockBuyedCars_Pool without refreshing the UI and returns the
    /// available cars' prefab names, e.g. "Cars:CarA:CarB:".
    /// </summary>
    public string buildUnlockedString(){
        
		unlockedConfigString = "Cars:";
        __somethingIsBuyable = false;
        __unlockedCarsCounter = 0;
        int poolLenght = skyCarPool.Length;
        int CarListLenght = 0;
        for(int j=0; j<poolLenght; j++){
                // This local carCost holds the group's key value, not the coin price field, and
                // hides that field inside the loop.
                int carCost = PlayerPrefs.GetInt(skyCarPool[j].key);
                bool unlocked = false;
                if(carCost >= skyCarPool[j].minKeyValue){
                    unlocked = true;
                }
                skyCarPool[j].__unlocked = (unlocked)||(__unlockOverride == true);
                CarListLenght = skyCarPool[j].pool.Length;
                int value = 0;
                for(int i=0; i<CarListLenght;i++){
                    value = PlayerPrefs.GetInt(skyCarPool[j].pool[i].car.name);
                    
                    PDN = skyCarPool[j].pool[i].car.GetComponent<PrefabDisplayedName>();
                    if(PDN != null){
                        skyCarPool[j].pool[i].__displayedName = PDN.displayedName;
                        skyCarPool[j].pool[i].__carUiColor = PDN.carColorForMenue;
                    }
                    carConfiguration = skyCarPool[j].pool[i].car.GetComponent<CarConfig>();
                    if(carConfiguration != null){
                        skyCarPool[j].pool[i].__maxSpeed = carConfiguration.maxSpeed;
                        skyCarPool[j].pool[i].__maxBoostSpeed = carConfiguration.maxBoostSpeed;
                        skyCarPool[j].pool[i].__pointsDivider = carConfiguration.pointsDivider;
                    }

                    // A car is available if its prefab key is above 0, if it is the first car of
                    // the first group, or if the override is set; the scan only sets available to
                    // true and never clears it.
                    if((value > 0)||((i == 0)&&(j==0))||(__unlockOverride == true)){
                        skyCarPool[j].pool[i].available = true;
                        unlockedConfigString = unlockedConfigString+skyCarPool[j].pool[i].car.name+":";
                        __unlockedCarsCounter++;
                    }else{
                        // A missing car in an unlocked group means the menu has something left to
                        // buy.
                        if(unlocked == true){
                            __somethingIsBuyable = true;
                        }
                    }
                }
        }
        PlayerPrefs.SetInt(carCounterKey,__unlockedCarsCounter);
        return unlockedConfigString;
    }
    /// <summary>
    /// Rebuilds group unlock flags, car availability and cached prefab data, counts available cars,
    /// and stores the count under carCounterKey.
    /// </summary>
    public void unlockBuyedCars_Pool(bool actualize){
        __somethingIsBuyable = false;
        __unlockedCarsCounter = 0;
        int poolLenght = skyCarPool.Length;
        int CarListLenght = 0;
        for(int j=0; j<poolLenght; j++){
                int carCost = PlayerPrefs.GetInt(skyCarPool[j].key);
                bool unlocked = false;
                if(carCost >= skyCarPool[j].minKeyValue){
                    unlocked = true;
                }
                skyCarPool[j].__unlocked = (unlocked)||(__unlockOverride == true);
                CarListLenght = skyCarPool[j].pool.Length;
                int value = 0;
                for(int i=0; i<CarListLenght;i++){
                    value = PlayerPrefs.GetInt(skyCarPool[j].pool[i].car.name);

                    PDN = skyCarPool[j].pool[i].car.GetComponent<PrefabDisplayedName>();
                    if(PDN != null){
                        skyCarPool[j].pool[i].__displayedName = PDN.displayedName;
                        skyCarPool[j].pool[i].__carUiColor = PDN.carColorForMenue;
                    }
                    carConfiguration = skyCarPool[j].pool[i].car.GetComponent<CarConfig>();
                    if(carConfiguration != null){
                        skyCarPool[j].pool[i].__maxSpeed = carConfiguration.maxSpeed;
                        skyCarPool[j].pool[i].__maxBoostSpeed = carConfiguration.maxBoostSpeed;
                        skyCarPool[j].pool[i].__pointsDivider = carConfiguration.pointsDivider;
                        skyCarPool[j].pool[i].__carHasSkidTrail = carConfiguration.hasSkidTrail;
                    }

                    if((value > 0)||((i == 0)&&(j==0))||(__unlockOverride == true)){
                        skyCarPool[j].pool[i].available = true;
                        __unlockedCarsCounter++;
                    }else{
                        if(unlocked == true){
                            __somethingIsBuyable = true;
                        }
                    }
                }
        // This check sits in the group loop, so with actualize true the refresh runs once for each
        // group.
        if(actualize == true){
            actualizeButtonActivation_pool();
        }
        }
        PlayerPrefs.SetInt(carCounterKey,__unlockedCarsCounter);
    }
	/// <summary>
	/// Order matters: controllers first, then cached material and UI text, then lock and buy
	/// states, then the coin check that can turn off the buy button.
	/// </summary>
	void actualizeButtonActivation_pool(){
		
            actualizeCarConfiguration();

        // The prefab itself needs a MeshRenderer; its sharedMaterial is cached as the original so
        // a locked preview can be restored.
        __actualMeshrenderer = skyCarPool[__actualGroup].pool[__actualBodyNr].car.GetComponent<MeshRenderer>();
        skyCarPool[__actualGroup].pool[__actualBodyNr].__originalMaterial = __actualMeshrenderer.sharedMaterial;
        __actualMeshrenderer = originalSkyCar.GetComponent<MeshRenderer>();

        if(CarNameTextfield != null){
			CarNameTextfield.text = skyCarPool[__actualGroup].pool[__actualBodyNr].__displayedName;
        }
        if(canvasImageColor != null){
			canvasImageColor.alterImageColors(skyCarPool[__actualGroup].pool[__actualBodyNr].__carUiColor);
        }
        if(CarTopSpeedTextfield != null){
			CarTopSpeedTextfield.text = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed.ToString();
        }
        if(CarTopBoostTextfield != null){
			CarTopBoostTextfield.text = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxBoostSpeed.ToString();
        }
        if(GroupAnimator != null){
			GroupAnimator.SetTrigger(skyCarPool[__actualGroup].poolName);
        }
        if(PointsMultiplierTextField != null){
			// The points divider is shown times ten, e.g. 0.15 becomes "1.5" with the "#.#"
			// format.
			float t = skyCarPool[__actualGroup].pool[__actualBodyNr].__pointsDivider*10;
            PointsMultiplierTextField.text = t.ToString("#.#");
        }
        if(UnlockScoreTextField != null){
			UnlockScoreTextField.text = skyCarPool[__actualGroup].minKeyValue.ToString();
        }

        // Starts from the unlocked-group look; only the branch for an unavailable car in a locked
        // group changes it.
        if(deactivateIfGroupIsLocked != null){
            deactivateIfGroupIsLocked.SetActive(true);
        }
        if(activateIfGroupIsLocked != null){
            activateIfGroupIsLocked.SetActive(false);
        }
        bool groupUnlocked = skyCarPool[__actualGroup].__unlocked;
        bool available = skyCarPool[__actualGroup].pool[__actualBodyNr].available;

        // An available car has nothing to buy, gets its real material back, and becomes the last
        // valid selection saved for loading.
        if(available == true){
            buyButton.interactable = false; 
            videoBuyButton.interactable = false; 
            if(alterTextureIfLocked == true){
				__actualMeshrenderer.sharedMaterial = skyCarPool[__actualGroup].pool[__actualBodyNr].__originalMaterial;
            }
            __lastValidBodyNr = __actualBodyNr;
            __lastValidGroup = __actualGroup;
            PlayerPrefs.SetInt("LoadedCarID",__actualBodyNr);
            PlayerPrefs.SetInt("LoadedCarGroup",__actualGroup);
            if(deactivateWhenCarIsAvailable != null){
                foreach(GameObject go in deactivateWhenCarIsAvailable){
                    go.SetActive(false);
                }
            }
        }else{
            if(deactivateWhenCarIsAvailable != null){
                foreach(GameObject go in deactivateWhenCarIsAvailable){
                    go.SetActive(true);
                }
            }
            if(groupUnlocked == true){
                buyButton.interactable = true; 
                videoBuyButton.interactable = true; 
                if(deactivateIfGroupIsLocked != null){
                    deactivateIfGroupIsLocked.SetActive(true);
                }
                if(activateIfGroupIsLocked != null){
                    activateIfGroupIsLocked.SetActive(false);
                }
            }else{
                buyButton.interactable = false; 
                videoBuyButton.interactable = false; 
                if(deactivateIfGroupIsLocked != null){
                    deactivateIfGroupIsLocked.SetActive(false);
                }
                if(activateIfGroupIsLocked != null){
                    activateIfGroupIsLocked.SetActive(true);
                }
            }
            if(alterTextureIfLocked == true){
                __actualMeshrenderer.sharedMaterial = lockedMaterial;
            }
        }
        // Runs after both branches, so too few coins always turn off the coin buy button, while
        // the video button keeps its state.
        __actualCoins = PlayerPrefs.GetInt(coinKey);
        if(__actualCoins < carCost){
            buyButton.interactable = false; 
        }
    }
}
