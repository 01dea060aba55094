/*
 * Runs one driving-game scene from the menu, through a run in the chosen mode, and back to a
 * reload of the same scene. Start reads saved progress from PlayerPrefs and builds one hidden,
 * uncontrollable instance of every VehicleData vehicle, then shows the saved car; menu buttons
 * then cycle, buy or select cars and choose a mode, which switches on that mode's extra cars and
 * timer. StartGame swaps canvases and starts a countdown coroutine that hands control to the cars.
 * Update then moves the mode's timer and calls GameOver on a win or loss, which pays coins, waits
 * four seconds and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Cached by the Instance getter on first access; if no LevelManager is in the scene the getter
    /// keeps returning null and searches again on each call.
    /// </summary>
    public static LevelManager instance;
    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LevelManager>();
            }

            return instance;
        }
    }

    public PlayerManager player;
    public RivalManager rival;
    public RCC_Camera camera;

    /// <summary>
    /// Set by SelectMode; until then it holds the enum's first value, FreeRoam.
    /// </summary>
    public LevelManager.GameMode gameMode;
    internal bool gameStarted = false;
    /// <summary>
    /// Counts up in FreeRoam, Survival and Gateway but holds the remaining time in Pursuit and
    /// Trailblazer, where SelectMode seeds it with 90 and 20 seconds.
    /// </summary>
    public float timeSinceGameStarted = 0;
    public int playerCoins = 0;
    public int carIndex = 0;
    public Transform spawnPoint;
    public int totalCheckout = 0;
    /// <summary>
    /// currentKM mirrors the active player each frame and is added to the saved total in OnDestroy;
    /// totalKM is the saved total, which KM purchases also spend.
    /// </summary>
    public float currentKM;
    public float totalKM;
    public int totalPursuits = 0;

    [Header("UI Canvases")]
    public GameObject mainMenuCanvas;       
    public GameObject selectModCanvas;
    public GameObject selectCarCanvas;
    public GameObject selectTrailblazerLevelCanvas;
    public GameObject customizationCanvas;
    public GameObject storeCanvas;
    public GameObject gameplayCanvas;
    public GameObject topBarCanvas;
    public GameObject dragCanvas;
    public GameObject colorPickerCanvas;
    public GameObject countDownAndFadeCanvas;  
    public GameObject policeLightsGradientFadeCanvas;
    public GameObject loadingScreenCanvas;
    /// <summary>
    /// Set by LoadScene so Update can show the load progress on the loading screen's slider.
    /// </summary>
    private AsyncOperation async;

    [Header("UI Texts")]
    public Text moneyText;
    public Text totalKMText;
    public Text totalPursuitsText;
    public Text counterText;
    public Slider damageSlider;
    public Slider felonySlider;
    public Slider damageRivalSlider; 

    [Header("UI Buttons")]
    public Button buyCarCoins;
    public Button buyCarKM;
    public Button selectCar;
    public Button customizeCar;

    [Header("Trailblazer Levels")]
    public GameObject[] trailblazerLevels;
    private int selectedTrailblazerLevel = 0;
    public int totalTrailblazerDestroyed = 0;
    public int totalTrailblazers = 0;

    [Header("Soundtracks")]
    public AudioClip[] sountracks;
    private AudioSource soundtrackAudioSource;

    public GameObject pursuitCar;
    public GameObject gatewayCar;
    public GameObject[] survivorCars;

    /// <summary>
    /// Holds one instance per VehicleData entry in the same order, so carIndex indexes both lists.
    /// </summary>
    internal List<RCC_CarControllerV3> playerCars = new List<RCC_CarControllerV3>();
    /// <summary>
    /// Update switches the police lights canvas on while any entry reports inPursue.
    /// </summary>
    internal List<CopCarSwitcher> copCars = new List<CopCarSwitcher>();


    public enum GameMode { FreeRoam, Survival, Trailblazer, Gateway, Pursuit}

    public float countDownTime = 4f;

    void Start()
    {

        // Turns vertical sync off, so the frame rate is not tied to the display refresh.
        QualitySettings.vSyncCount = 0;

        camera = FindObjectOfType<RCC_Camera>();
        StartCoroutine("FixTrafficCars");

        // GetInt and GetFloat return 0 for missing keys, so a first run starts on car 0 with no
        // coins, distance or pursuits.
        carIndex = PlayerPrefs.GetInt("SelectedCarIndex");
        playerCoins = PlayerPrefs.GetInt("PlayerCoins");
        totalKM = PlayerPrefs.GetFloat("TotalKM");
        totalPursuits = PlayerPrefs.GetInt("TotalPursuits");
        // Random.Range with int arguments excludes the upper bound, so any clip index can be
        // chosen.
        soundtrackAudioSource = RCC_CreateAudioSource.NewAudioSource(gameObject, "Soundtrack AudioSource", 0f, 0f, 0.2f, sountracks[Random.Range(0, sountracks.Length)], true, true, false);

        // CreateCars has to run before SpawnCar, which indexes playerCars by carIndex.
        CreateCars();
        SpawnCar();
        CheckAchivements();
    }

    void CreateCars()
    {
        for (int i = 0; i < VehicleData.Instance.vehicles.Length; i++)
        {
            RCC_CarControllerV3 newVehicle = Instantiate(VehicleData.Instance.vehicles[i].vehicle, spawnPoint.transform.position, spawnPoint.transform.rotation);
            newVehicle.canControl = false;
            // Restores ownership from the "Owned <prefab name>" key that BuyCar writes; it only
            // ever sets unlocked to true.
            if (PlayerPrefs.GetInt("Owned " + VehicleData.Instance.vehicles[i].vehicle.name) == 1)
                VehicleData.Instance.vehicles[i].unlocked = true;
            // Kept inactive until SpawnCar shows it.
            newVehicle.gameObject.SetActive(false);
            playerCars.Add(newVehicle);
        }
    }

    void CheckAchivements()
    {
        // The checks are independent, so a total of 60 km unlocks both TenKM and FiftyKM.
        if (totalKM >= 10)
        {
            GPManager.Instance.UnlockAchievement(GPManager.AchievementType.TenKM);
        }
        if (totalKM >= 50)
        {
            GPManager.Instance.UnlockAchievement(GPManager.AchievementType.FiftyKM);
        }
        if (totalKM >= 250)
        {
            GPManager.Instance.UnlockAchievement(GPManager.AchievementType.TwoFiftyKM);
        }

    }

    void Update()
    {
        if (player)
        {
            currentKM = player.currentKM;
            // Mathf.Lerp clamps its third argument to 0..1, so the slider shows damage/100 and
            // tops out at full for damage of 100 or more.
            damageSlider.value = Mathf.Lerp(0f, 1f, (player.damage/ 100f));
            felonySlider.value = Mathf.Lerp(0f, 1f, (player.felony / 100f));
        }
        if (rival)
        {
            damageRivalSlider.value = Mathf.Lerp(0f, 1f, (rival.damage / 100f));

            // The gameStarted check makes this fire once, because GameOver clears the flag before
            // the next frame.
            if (rival.damage >= 100f && gameStarted)
            {
                GameOver(true);
                InfoDisplayer.Instance.Display("Busted!");

            }
        }

        if (gameStarted)
        {
            switch (gameMode)
            {
                case GameMode.FreeRoam:
                    timeSinceGameStarted = timeSinceGameStarted + Time.deltaTime;
                    break;

                case GameMode.Gateway:
                    timeSinceGameStarted = timeSinceGameStarted + Time.deltaTime;
                    // The cop is rid of once its pursuit can no longer go on: far away or wrecked.
                    RivalManager gatewayRival = gatewayCar.GetComponent<RivalManager>();
                    if (gatewayRival.distance >= 150f || gatewayRival.damage >= 100f)
                    {
                        GameOver(true);
                        InfoDisplayer.Instance.Display("Congratulations!");
                    }
                    break;

                case GameMode.Pursuit:

                    // Reaching zero loses the run; since GameOver clears gameStarted, the loss
                    // fires only once.
                    if (timeSinceGameStarted >  0)             
                     {
                        timeSinceGameStarted = timeSinceGameStarted - Time.deltaTime;
                    }
                    else 
                    {
                        GameOver(false);
                        InfoDisplayer.Instance.Display("Out of time!");
                    }

                    break;

                case GameMode.Survival:
                    timeSinceGameStarted = timeSinceGameStarted + Time.deltaTime;
                    break;

                case GameMode.Trailblazer:
               
                    if (timeSinceGameStarted > 0)
                    {
                        timeSinceGameStarted = timeSinceGameStarted - Time.deltaTime;
                    }
                    else
                    {
                        GameOver(false);
                        InfoDisplayer.Instance.Display("Out of time!");
                    }
                
                    // Shows progress such as "3/12": cones hit out of the cones in the chosen
                    // level.
                    counterText.text = totalTrailblazerDestroyed.ToString() + "/" + totalTrailblazers.ToString();

                    break;
            }

            // A countdown can overshoot below zero, for example 0.01 − 0.016 = −0.006, so it is
            // clamped to 0 before display.
            timeSinceGameStarted = Mathf.Clamp(timeSinceGameStarted, 0, Mathf.Infinity);
            CountDownTimer.Instance.DisplayTimer(timeSinceGameStarted);
        }


        moneyText.text = playerCoins.ToString();
        totalKMText.text = totalKM.ToString("F2");
        totalPursuitsText.text = totalPursuits.ToString();


        // The loop stops at the first cop found pursuing.
        bool anyCopInPursuit = false;
        for (int i = 0; i < copCars.Count; i++)
        {
            if (copCars[i].inPursue)
            {
                anyCopInPursuit = true;
                break;
            }
        }
        policeLightsGradientFadeCanvas.SetActive(anyCopInPursuit);    



        if ((async != null) && !async.isDone)
        {
            loadingScreenCanvas.GetComponentInChildren<Slider>().value = async.progress;
        }
    }

    public void NextCar()
    {
        // Wraps around: with five vehicles, index 4 goes back to 0.
        if (carIndex < VehicleData.Instance.vehicles.Length - 1)
        {
            carIndex++;
        }
        else
        {
            carIndex = 0;
        }
        SpawnCar();
    }

    public void PreviousCar()
    {
        if (carIndex > 0)
        {
            carIndex--;
        }
        else
        {
            // Wraps from the first vehicle to the last.
            carIndex = VehicleData.Instance.vehicles.Length -1;
        }
        SpawnCar();
    }

    public void SpawnCar() 
    {
        // Hides every active car without an AI controller, including the other player instances,
        // so only the selected car stays visible; FindObjectsOfType skips inactive objects.
        RCC_CarControllerV3[] allVehicles = FindObjectsOfType<RCC_CarControllerV3>();
        foreach (var vehicle in allVehicles)
        {
            if (!vehicle.AIController)
                vehicle.gameObject.SetActive(false);
        }

        RCC_CarControllerV3 currentCar = playerCars[carIndex];
        currentCar.gameObject.SetActive(true);
        // The showroom car stays undrivable until StartGameDelayed hands over control.
        currentCar.canControl = false;
        player = currentCar.GetComponent<PlayerManager>();

        // A locked car shows both price buttons and hides select and customize; an owned car shows
        // the reverse.
        if (!VehicleData.Instance.vehicles[carIndex].unlocked)
        {
            buyCarCoins.gameObject.SetActive(true);
            buyCarKM.gameObject.SetActive(true);
            buyCarCoins.GetComponentInChildren<Text>().text = "BUY FOR\n" + VehicleData.Instance.vehicles[carIndex].price;
            buyCarKM.GetComponentInChildren<Text>().text = "BUY FOR\n " + VehicleData.Instance.vehicles[carIndex].KMToUnlock + "KM";
            selectCar.gameObject.SetActive(false);
            customizeCar.gameObject.SetActive(false);
        }
        else
        {
            buyCarCoins.gameObject.SetActive(false);
            buyCarKM.gameObject.SetActive(false);
            selectCar.gameObject.SetActive(true);
            customizeCar.gameObject.SetActive(true);
        }
    }

    public void SelectCar()
    {
        // Only saves the index; Start reads it back on the next scene load.
        PlayerPrefs.SetInt("SelectedCarIndex", carIndex);
    }

    public void BuyCar(bool buyWithCoins)
    {
        if (buyWithCoins)
        {
            // With a price of 10000 and 7500 coins, the message asks for 2500 more.
            if (playerCoins < VehicleData.Instance.vehicles[carIndex].price)
            {
                BillboardDisplayer.Instance.Display("Vehicle Locked", "You need to earn " + (VehicleData.Instance.vehicles[carIndex].price - playerCoins).ToString() + " money for unlocking this vehicle");
            }
            else
            {
                // Deducts the price and saves both the coins and the ownership key that CreateCars
                // reads on later loads.
                playerCoins = playerCoins - VehicleData.Instance.vehicles[carIndex].price;
                PlayerPrefs.SetInt("PlayerCoins", playerCoins);
                PlayerPrefs.SetInt("Owned " + VehicleData.Instance.vehicles[carIndex].vehicle.name, 1);
                VehicleData.Instance.vehicles[carIndex].unlocked = true;
                buyCarCoins.gameObject.SetActive(false);
                buyCarKM.gameObject.SetActive(false);
                selectCar.gameObject.SetActive(true);
                customizeCar.gameObject.SetActive(true);
            }
        }
        else 
        {
            if (totalKM < VehicleData.Instance.vehicles[carIndex].KMToUnlock)
            {
                BillboardDisplayer.Instance.Display("Vehicle Locked", "You need to drive " + (VehicleData.Instance.vehicles[carIndex].KMToUnlock - totalKM).ToString("F0") + " KM more for unlocking this vehicle");
            }
            else
            {
                // Distance is spent, not just checked: 60 km against a cost of 50 leaves 10, which
                // also lowers the total that CheckAchivements compares.
                totalKM = totalKM - VehicleData.Instance.vehicles[carIndex].KMToUnlock;
                PlayerPrefs.SetFloat("TotalKM", totalKM);
                PlayerPrefs.SetInt("Owned " + VehicleData.Instance.vehicles[carIndex].vehicle.name, 1);
                VehicleData.Instance.vehicles[carIndex].unlocked = true;
                buyCarCoins.gameObject.SetActive(false);
                buyCarKM.gameObject.SetActive(false);
                selectCar.gameObject.SetActive(true);
                customizeCar.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Indices 0 to 4 follow the enum order; any other value leaves gameMode unchanged. Trailblazer
    /// shows its message in SelectTrailblazerLevel instead.
    /// </summary>
    public void SelectMode(int modeIndex)
    {
        switch (modeIndex)
        {
            case 0:
                gameMode = GameMode.FreeRoam;
                InfoDisplayer.Instance.Display("Enjoy your free ride!");
                break;

            case 1:
                gameMode = GameMode.Survival;
                foreach (var sc in survivorCars)
                    sc.SetActive(true);
                InfoDisplayer.Instance.Display("How long you will survive?");
                break;

            case 2:
                gameMode = GameMode.Trailblazer;
                timeSinceGameStarted = 20;
                break;

            case 3:
                gameMode = GameMode.Gateway;
                gatewayCar.SetActive(true);
                InfoDisplayer.Instance.Display("Get rid of that cop on your tail as fast as you can!");
                break;

            case 4:
                gameMode = GameMode.Pursuit;
                timeSinceGameStarted = 90;
                pursuitCar.SetActive(true);
                rival = pursuitCar.GetComponent<RivalManager>();
                damageRivalSlider.gameObject.SetActive(true);
                InfoDisplayer.Instance.Display("Bust him!");
                break;
        }
    }

    public void SelectTrailblazerLevel(int levelIndex)
    {
        // Sets a pivot offset of −1 for level selection; OpenCanvas uses 0 or 1 for the other
        // screens.
        camera.pivot.transform.localPosition = new Vector3(-1, 0, 0);
        for (int i = 0; i < trailblazerLevels.Length; i++)
        {
            trailblazerLevels[i].SetActive(false);
        }
        selectedTrailblazerLevel = levelIndex;
        trailblazerLevels[selectedTrailblazerLevel].SetActive(true);
        // Counts the Trailblazer components under the level that was just activated; the counter
        // text compares totalTrailblazerDestroyed against this count.
        totalTrailblazers = trailblazerLevels[selectedTrailblazerLevel].GetComponentsInChildren<Trailblazer>().Length;
        counterText.gameObject.SetActive(true);
        InfoDisplayer.Instance.Display("Hit all traffic cones before the time runs out!");
    }  
       
    public void StartGame()
    {
        RCC_CarControllerV3 playerCar = playerCars[carIndex];
        playerCar.KillOrStartEngine();
        FindObjectOfType<RCC_Camera>().playerCar = playerCar.transform;
        FindObjectOfType<CameraCarSelection>().enabled = false;
        mainMenuCanvas.SetActive(false);
        selectModCanvas.SetActive(false);
        selectCarCanvas.SetActive(false);
        selectTrailblazerLevelCanvas.SetActive(false);
        customizationCanvas.SetActive(false);
        gameplayCanvas.SetActive(true);
        topBarCanvas.SetActive(false);
        dragCanvas.SetActive(false);
        countDownAndFadeCanvas.SetActive(true);

        // Started by name, so the countdown can also be stopped by name.
        StartCoroutine("StartGameDelayed");
    }

    IEnumerator StartGameDelayed()
    {
        // Waits countDownTime seconds, 4 by default, while the countdown canvas shown by StartGame
        // runs.
        yield return new WaitForSeconds(countDownTime);

        RCC_CarControllerV3 currentCar = playerCars[carIndex];
        currentCar.canControl = true;
        gameStarted = true;
        // Survival starts with felony already at its maximum of 100.
        if (gameMode == GameMode.Survival)
            player.felony = 100f;

        if (gameMode == GameMode.Pursuit)
        {
            pursuitCar.GetComponent<RCC_CarControllerV3>().canControl = true;
        }
        if (gameMode == GameMode.Gateway)
        {
            gatewayCar.GetComponent<RCC_CarControllerV3>().canControl = true;
        }
    }

    public void GameOver(bool success)
    {
        // Clearing the flag stops Update's timers and the win and loss checks.
        gameStarted = false;
        RCC_CarControllerV3 playerCar = playerCars[carIndex];
        playerCar.canControl = false;

        if (success)
        {
            switch (gameMode)
            {
                case GameMode.FreeRoam:
                    break;

                case GameMode.Gateway:
                    playerCoins += 2500;
                    PlayerPrefs.SetInt("PlayerCoins", playerCoins);
                    break;

                case GameMode.Pursuit:
                    playerCoins += 5000;
                    PlayerPrefs.SetInt("PlayerCoins", playerCoins);
                    break;

                case GameMode.Survival:
                    // Pays 2500 per full minute: 185 seconds gives floor(3.08) = 3, so 7500 coins.
                    playerCoins += 2500 * Mathf.FloorToInt(timeSinceGameStarted / 60);
                    PlayerPrefs.SetInt("PlayerCoins", playerCoins);
                    if (timeSinceGameStarted >= 300)
                    {
                        GPManager.Instance.UnlockAchievement(GPManager.AchievementType.Survivor);
                    }
                    break;
                  
                case GameMode.Trailblazer:
                    // The reward scales with the level index: level 2 pays 2500 × 3 = 7500.
                    playerCoins += 2500 * (selectedTrailblazerLevel + 1);
                    PlayerPrefs.SetInt("PlayerCoins", playerCoins);
                    if (totalTrailblazerDestroyed >= 70)
                    {
                        GPManager.Instance.UnlockAchievement(GPManager.AchievementType.Trailblazer);
                    }
                    break;
            }
        }

        StartCoroutine("GameOverDelayed");
    }

    public IEnumerator GameOverDelayed()
    {
        yield return new WaitForSeconds(4f);
        // Reloads the current scene through the loading screen.
        LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator FixTrafficCars()
    {
        // Deferred until after the first fixed update; layer 2 is Unity's built-in Ignore Raycast
        // layer.
        yield return new WaitForFixedUpdate();

        TSTrafficAI[] allTrafficCars = FindObjectsOfType<TSTrafficAI>();
        foreach (TSTrafficAI trafficCar in allTrafficCars)
        {
            trafficCar.playerSensor.gameObject.layer = 2;
        }

        // Uses the same offset of 1 that OpenCanvas applies outside car selection and
        // customization.
        camera.pivot.transform.localPosition = new Vector3(1, 0, 0);
    }

    public virtual void TrafficCarsAmout(Slider slider)
    {
        // The int cast truncates the slider value: 12.7 becomes 12.
        FindObjectOfType<TSTrafficSpawner>().amount = (int)slider.value;
    }

    void OnDestroy()
    {
        // Adds the run's distance to the stored value rather than to totalKM, so KM spent through
        // BuyCar, which is already saved, is kept.
        PlayerPrefs.SetFloat("TotalKM", PlayerPrefs.GetFloat("TotalKM") + currentKM);
        PlayerPrefs.SetInt("TotalPursuits",  totalPursuits);
    }

    public void RateUs()
    {
        string url = "https://store.example/rate";
        Application.OpenURL(url);
    }

    public void LoadScene(int buildIndex)
    {
        loadingScreenCanvas.SetActive(true);
        // Starts the load without waiting; Update then copies async.progress to the loading slider
        // until it is done.
        async = SceneManager.LoadSceneAsync(buildIndex);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides the listed canvases and then shows only the one passed in; null leaves all of them
    /// hidden. The top bar and drag canvases are left untouched.
    /// </summary>
    public void OpenCanvas(GameObject activeCanvas)
    {
        mainMenuCanvas.SetActive(false);
        selectModCanvas.SetActive(false);
        selectCarCanvas.SetActive(false);
        selectTrailblazerLevelCanvas.SetActive(false);
        customizationCanvas.SetActive(false);
        gameplayCanvas.SetActive(false);
        storeCanvas.SetActive(false);
        countDownAndFadeCanvas.SetActive(false);
        colorPickerCanvas.SetActive(false);
        loadingScreenCanvas.SetActive(false);
        if (activeCanvas)
        {
            activeCanvas.SetActive(true);

        }

        // The car-showroom screens use a centred camera pivot, and every other screen uses an
        // offset of 1.
        if (activeCanvas == selectCarCanvas || activeCanvas == customizationCanvas)
        {
            camera.pivot.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            camera.pivot.transform.localPosition = new Vector3(1, 0, 0);
        }
    }
}
