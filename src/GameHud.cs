/*
 * Runs one parking level. On enable it hides its child panels, loads the current level from the
 * level container, reads health and extra time from the player's car skin, and sets the state to
 * Init. Each frame, Update moves the state between Init, Game and Pause, advances the level clock,
 * refreshes the timer and star display, and forwards updates to the level. Collisions, timeouts,
 * abandoning and winning all set the state to End and swap panels through the user interface, with
 * ads shown in the transition callbacks. Continue methods restore health and rewind the clock
 * before returning to Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHud : CustomUnitySingleton<GameHud> {
    /// <summary>
    /// Seconds taken off the elapsed time when continuing after a fail that was not a timeout.
    /// </summary>
    const int BONUS_TIME = 10;

    public enum ParkingState {
        Pause =0,
        Init = 1,
        Game = 2,
        End = 3,

    }

    public GameObject hudPanel, gameContainer, tutorialPanel, hitContinuePanel, failPanel, completePanel;
    public ParkingBar parkingBar;
    public GameObject[] starsObjects, heartObjects;
    public PlayerCar playercar;
    public Text timeLabel;

    internal int failReasonIndex;
    internal LevelClass currentLevel;
    internal float levelTime;
    internal ParkingState currentState;

    internal int health;
    public GameObject playerHealthText;
    
    public bool hasGameRestarted;
    private bool hasGameContinued;

    void OnEnable() {

        // Every child starts hidden; the game container is then re-enabled, and the HUD panel
        // becomes the base panel.
        for (int i=0; i<transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        gameContainer.SetActive(true);
        UserInterface.Instance.setPanelEnabled();

        UserInterface.Instance.setBasePanel(hudPanel);

        CustomUnitySingletonPersistent<AnalyticsManager>.Instance.levelEvent("LevelStart", -1);
        hasGameContinued = false;
        levelTime = 0;
        
        currentState = ParkingState.Init;

        // The level must be fetched and made active before initialize is called on it and before
        // its time thresholds are read below.
        currentLevel = LevelContainer.Instance.currentLevel;
        LevelContainer.Instance.setActiveMap(currentLevel.mapObject);
        LevelContainer.Instance.setActiveLevel(DataManager.Instance.currentLevelNormal);
        currentLevel.initialize();

        health = playercar.currentSkin.GetComponent<CarsSpecials>().carHealth;
        playerHealthText.GetComponent<Text>().text = health.ToString();

        // Each time threshold is stretched by the car's extra time, so thresholds 30/45/60 with
        // extraTime 5 become 35/50/65. The limit shown by the timer and the star limits both move.
        for (int i = 0; i < currentLevel.timeLevel.Length; i++)
        {
            currentLevel.timeLevel[i] += playercar.currentSkin.GetComponent<CarsSpecials>().extraTime;
        }

        foreach (GameObject starObject in starsObjects) {
            starObject.SetActive(false);
        }

        if (GlobalAdManager.Instance.hasInterstitial()) {
            GlobalAdManager.Instance.showInterstitial(0, "game_start", null);
        }  
    }

    void OnDisable() {
        StopAllCoroutines();

        if (gameContainer != null) {
            gameContainer.SetActive(false);
        }
    }

    public void endTutorial() {

    }

    public void startGame() {
        currentState = ParkingState.Game;
    }


    void Update() {

        // timeLevel[2] is the hard limit, so the label counts down the seconds left before a
        // timeout.
        timeLabel.text = UtilParking.FormatSeconds(currentLevel.timeLevel[2] - levelTime);

        for (int i=0; i<starsObjects.Length; i++) {
            starsObjects[i].setVisibleTween(i < finalStars);
        }

        // The clock stays frozen in Init until the player first presses throttle or reverse.
        if (currentState == ParkingState.Init) {
            if (GameController.Instance.throttle > 0 || GameController.Instance.reverse > 0) {
                currentState = ParkingState.Game;
            }
        }

        // Any panel covering the HUD pauses play, and play resumes once the HUD panel is active
        // again.
        if (currentState == ParkingState.Game && !UserInterface.Instance.isPanelActive(hudPanel)) {
            currentState = ParkingState.Pause;
        }

        if (currentState == ParkingState.Pause && UserInterface.Instance.isPanelActive(hudPanel)) {
            currentState = ParkingState.Game;
        }

        // Time does not advance while the level reports isParking. Reaching timeLevel[2] fails the
        // level with reason 1.
        if (currentState == ParkingState.Game && !currentLevel.isParking) {
            levelTime += Time.deltaTime;
            if (levelTime >= currentLevel.timeLevel[2]) {
                setContinueFailPanel(1);
            }
        }

        if (currentState == ParkingState.Game) {
            currentLevel.mUpdate();
        }


    }

    /// <summary>
    /// The bar fades out once value reaches 0.9. Its fill is the inverse of value, so value 0.2
    /// gives a fill of 0.8.
    /// </summary>
    public void closeToPark(float value, bool isParking, float winTime) {

        parkingBar.gameObject.SetActive(true);
        parkingBar.gameObject.setActiveTween(value < 0.9f, true);


        parkingBar.progressBar.value = 1 - value;
        parkingBar.timerLabel.text = "Wait for "+Mathf.RoundToInt(winTime)+" seconds";
    }

    /// <summary>
    /// Setting End stops the clock and level updates. The fail panel is shown only after the
    /// interstitial in the panel-change callback.
    /// </summary>
    public void setContinueFailPanel(int reason) {
        CustomUnitySingletonPersistent<AnalyticsManager>.Instance.levelEvent("LevelFail", -1);
        failReasonIndex = reason;
        currentState = ParkingState.End;

        UserInterface.Instance.setNewBasePanel(null, ()=> {
            GlobalAdManager.Instance.showInterstitial("loose");
            UserInterface.Instance.setNewBasePanel(failPanel);
        });

    }

    public void clickAbandonLevel() {
        currentState = ParkingState.End; 
        CustomUnitySingletonPersistent<AnalyticsManager>.Instance.levelEvent("LevelAbandon", -1);


        UserInterface.Instance.setNewBasePanel(null, ()=> {
            GlobalAdManager.Instance.showInterstitial("loose");
            failPanel.playTween(true);
        });
    }


    /// <summary>
    /// Spends one diamond to continue, or opens the store when the balance is zero.
    /// </summary>
    public void clickContinueFor1() {
        if (DataManager.Instance.persistentObject.diamonds > 0) {
            CustomUnitySingletonPersistent<AnalyticsManager>.Instance.levelEvent("LevelContinueWithCurrency", -1);
            DataManager.Instance.persistentObject.diamonds -= 1;
            continueLevelFromFail();
        } else {
            CustomUnitySingletonPersistent<AnalyticsManager>.Instance.levelEvent("LevelContinueWithCurrency_NoFunds", -1);
            UserInterface.Instance.goToPanel(UserInterface.Instance.storePanel);
        }
    }


    public void clickContinueForFree() {
        GlobalAdManager.Instance.showVideoAds(()=> {
            continueLevelFromFail();
        }, "rewardedVideo");
    }


    /// <summary>
    /// A timeout restarts the clock from 0. Other fails rewind it by BONUS_TIME, floored at 0: 25
    /// becomes 15, and 7 becomes 0. Setting hasGameContinued caps the result at two stars.
    /// </summary>
    public void continueLevelFromFail() {
        if (failReasonIndex == 1) {
            levelTime = 0;
        } else {
            levelTime = levelTime >= BONUS_TIME ? levelTime - BONUS_TIME : 0;
        }

        health = playercar.currentSkin.GetComponent<CarsSpecials>().carHealth;
        playerHealthText.GetComponent<Text>().text = playercar.currentSkin.GetComponent<CarsSpecials>().carHealth.ToString();

        hasGameContinued = true;
        currentState = ParkingState.Game;
        failPanel.playTween(false);
        UserInterface.Instance.setNewBasePanel(hudPanel);
    }


    /// <summary>
    /// finalStars is read twice, for analytics and progress. Both reads agree because End has
    /// stopped levelTime from advancing.
    /// </summary>
    public void winGame() {
        currentState = ParkingState.End;
        CustomUnitySingletonPersistent<AnalyticsManager>.Instance.levelEvent("LevelWin", finalStars);

        DataManager.Instance.levelComplete(finalStars);
        UserInterface.Instance.setNewBasePanel(null, ()=> {
            GlobalAdManager.Instance.showInterstitial("win");
            completePanel.playTween(true);
        });

    }

    public void freezePosition(bool value) {
        if (playercar.currentSkin != null) {
            playercar.currentSkin.GetComponent<EVP.RigidbodyPause>().pause = value;
        }
    }

    /// <summary>
    /// Reloads the game screen, and the traffic is respawned only after the screen change
    /// completes.
    /// </summary>
    public void restartClick() {
        parkingBar.gameObject.SetActive(false);
        hasGameRestarted = true;
        UserInterface.Instance.changeScreen(ScreenName.Game, null, ()=> {
            CustomUnitySingleton<EVP.TrafficManager>.Instance.respawnCars();
        });
    }

    public void clickContinueFromWin() {
        DataManager.Instance.setNextLevel();
        UserInterface.Instance.changeScreen(ScreenName.Garage, null, ()=> {
            
        });
    }

    /// <summary>
    /// Advances to the next level first, then plays a video in the garage. The reward callback
    /// records a level completion with 0 stars.
    /// </summary>
    public void clickContinueFromWinAd() {
        DataManager.Instance.setNextLevel();
        UserInterface.Instance.changeScreen(ScreenName.Garage, null, () => {
            GlobalAdManager.Instance.showVideoAds(()=> {
                DataManager.Instance.levelComplete(0);
            }, "video");
        });
    }


    public void levelClick() {
        currentState = ParkingState.Init;
        hasGameRestarted = true;
        UserInterface.Instance.changeScreen(ScreenName.Titlescreen, UserInterface.Instance.levelSelect, ()=> {

        });

    }

    public void menuClick() {
        currentState = ParkingState.Init;
        UserInterface.Instance.changeScreen(ScreenName.Titlescreen, null, ()=> {

        });
    }


    public void garageClick() {
        currentState = ParkingState.Init;
        UserInterface.Instance.changeScreen(ScreenName.Garage, null, ()=> {

        });
    }

    
    public void resetProgress() {
        DataManager.Instance.resetProgress();
    }

    public void unlockLevels() {
        DataManager.Instance.unlockAllLevels();
    }

    public void hitCheckPoint() {
        
    }

    public void giveCoins() {
        DataManager.Instance.persistentObject.diamonds += 100000;
    }


    /// <summary>
    /// 3 stars if finished under timeLevel[0] without continuing, 2 if under timeLevel[1],
    /// otherwise 1. With thresholds 30/45/60, a time of 20 gives 3, or 2 after a continue, and a
    /// time of 50 gives 1.
    /// </summary>
    public int finalStars {
        get {
            return (levelTime < currentLevel.timeLevel[0] && !hasGameContinued) ? 3 : (levelTime < currentLevel.timeLevel[1]) ? 2 : 1;
        }
    }

    public void onPlayerCollision() {
        // The guard keeps health from going negative and keeps the fail from firing again once
        // health is already 0.
        if (health > 0)
        {
            health -= 1;
            playerHealthText.GetComponent<Text>().text = health.ToString();
            Utils.playTween(heartObjects[0], true, callback: o => {
            });

            if (health == 0)
            {
                setContinueFailPanel(0);
            }
        }
    }

}
