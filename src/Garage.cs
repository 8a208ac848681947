/*
 * Drives the car selection screen. The selected index lives in DataManager, so the choice persists
 * across screens. Left and right buttons swap which car model is active. Each change calls
 * mUpdate, which refreshes the navigation, buy and play buttons, the price label, the camera
 * target, the performance bars and the special-ability badges. Buying spends diamonds, marks the
 * car as owned and refreshes the screen; otherwise the store opens.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;
using DG.Tweening;

public class Garage : CustomUnitySingleton<Garage> {

    [Header("GameObjects")]
    public GameObject buyButton, leftButton, lockedCarPanel, playButton, rightButton, garageObject, menuPanel;
    public GameObject[] carsArray;
    public GameObject[] carsPerformance;
    public GameObject specialHudLife, specialTextLife, specialHudTime, specialTextTime;
    public Text buyLabel;
    int carHealthDifference;
    public Image speedFill, accFill, handlingFill;

    public int speedConst = 1, accConst = 1, handlingConst = 1;

    [Header("Scripts")]
    public EVP.VehicleCameraController vehicleCamera;

    internal int maxCars = 10;

    /// <summary>
    /// Prices are indexed by car index, and index 0 costs nothing.
    /// </summary>
    private int[] localCarPrice = {0, 1000, 3000, 5000, 10000, 15000, 30000, 45000, 60000, 80000};

    /// <summary>
    /// Car 0, owned cars, and every car on non-mobile platforms are playable. Indices at or beyond
    /// maxCars never are.
    /// </summary>
    bool isCarFree {
        get {
            return carIndex < maxCars && (carIndex == 0 || DataManager.Instance.persistentObject.boughtCars[carIndex] || !GameManager.isMobilePlatform);
        }
    }


    /// <summary>
    /// Only on mobile can a car other than 0 that is not yet owned be bought.
    /// </summary>
    bool isCarBuyable {
        get {
            return carIndex < maxCars && carIndex != 0 && !DataManager.Instance.persistentObject.boughtCars[carIndex] && GameManager.isMobilePlatform;
        }
    }

    private int carIndex {
        get {
            return DataManager.Instance.currentCar;
        }

        set {
            DataManager.Instance.currentCar = value;
        }
    }

    /**
     * Price for each car!
     */
    private int carPrice {
        get {
            // Indices beyond the price table report a price of 0 instead of reading past its end.
            return carIndex < maxCars ? localCarPrice[carIndex] : 0;
        }
    }

    protected override void Start () {
        playButton.GetComponent<Button>().onClick.AddListener(clickNext);
        buyButton.GetComponent<Button>().onClick.AddListener(clickBuy);
        leftButton.GetComponent<Button>().onClick.AddListener(clickLeft);
        rightButton.GetComponent<Button>().onClick.AddListener(clickRight);
    }

    void OnEnable() {
        UserInterface.Instance.setPanelEnabled();
        UserInterface.Instance.setBasePanel(menuPanel);
        garageObject.SetActive(true);
        for(int i=0; i<carsArray.Length; i++) {
            // Only the selected car's model is left active.
            carsArray[i].SetActive(i == carIndex);                               
        }
        mUpdate();


        if (!DataManager.Instance.persistentObject.isFirstSession) {
            CustomUnitySingletonPersistent <ZenmerexGamesManager>.Instance.showownad(); 
        }
    }


    void OnDisable() {
        if (garageObject != null) {
            garageObject.SetActive(false);
        }
    }

    void clickNext() {
        if (isCarFree) {
            UserInterface.Instance.changeScreen(ScreenName.Game);
        }
    }

    void clickRight() {
        // Stops at the last model, so the index never leaves carsArray.
        if (carIndex < carsArray.Length-1)
        {
            carsArray[carIndex].SetActive(false);
            carIndex += 1;
            carsArray[carIndex].SetActive(true);
            mUpdate();
        }
    }

    void clickLeft() {
        if (carIndex > 0) {
            carsArray[carIndex].SetActive(false);
            carIndex -= 1;
            carsArray[carIndex].SetActive(true);
            mUpdate();
        }
    }

    void carSpecials() {
        // 3 is treated as base health, so a car with 5 health shows "+2 extra". A car with 3 or
        // less hides the badge.
        if (carsPerformance[carIndex].GetComponent<CarsSpecials>().carHealth > 3)
        {
            carHealthDifference = carsPerformance[carIndex].GetComponent<CarsSpecials>().carHealth - 3;
            specialHudLife.SetActive(true);
            specialTextLife.GetComponent<Text>().text = "+" + carHealthDifference.ToString() + " extra";
        }
        else
        {
            specialHudLife.SetActive(false);
        }

        if (carsPerformance[carIndex].GetComponent<CarsSpecials>().extraTime > 0)
        {
            specialTextTime.GetComponent<Text>().text = "+" + carsPerformance[carIndex].GetComponent<CarsSpecials>().extraTime.ToString() + " extra";
            specialHudTime.SetActive(true);
        }
        else
        { 
            specialHudTime.SetActive(false);
        }
    }

    /// <summary>
    /// Called after every selection or purchase change so that all buttons and labels match the
    /// current index.
    /// </summary>
    void mUpdate() {
        DataManager.Instance.currentCar = carIndex;
        leftButton.SetActive(carIndex != 0);
        rightButton.SetActive(carIndex != carsArray.Length-1);
        buyButton.SetActive(isCarBuyable);
        buyLabel.text = "" + carPrice;
        playButton.SetActive(isCarFree);
        lockedCarPanel.SetActive(carIndex >= maxCars);

        vehicleCamera.target = carsArray[carIndex].transform;

        FillBars();
        carSpecials();
    }

    void clickBuy() {
        // When the balance is too low, nothing is spent and the store panel opens instead.
        if (DataManager.Instance.persistentObject.diamonds >= carPrice) {
            DataManager.Instance.persistentObject.diamonds -= carPrice;
            CustomUnitySingletonPersistent<AnalyticsManager>.Instance.SendEventHit("BuyNewSkin", new System.Collections.Generic.Dictionary<string, object> {
                {"Index", "_"+carIndex},
                {"Value", carPrice}
            });
            DataManager.Instance.persistentObject.boughtCars[carIndex] = true;
            mUpdate();

        } else {
            UserInterface.Instance.goToPanel(UserInterface.Instance.storePanel);
        }
    }
    
    /// <summary>
    /// Each bar tweens its x scale over one second. Forward speed is divided by 45, so 45 fills the
    /// bar. The acceleration bar uses reverse speed over 22. Handling multiplies steer angle by
    /// ground grip, then divides by handlingConst.
    /// </summary>
    public void FillBars() {
        float speedVal = carsPerformance[carIndex].GetComponent<VehicleController>().maxSpeedForward;
        float accVal = carsPerformance[carIndex].GetComponent<VehicleController>().maxSpeedReverse;
        float handlingVal = carsPerformance[carIndex].GetComponent<VehicleController>().maxSteerAngle;
        float driftVal = carsPerformance[carIndex].GetComponent<VehicleController>().defaultGroundGrip;
        speedFill.transform.DOScaleX(speedVal / 45f, 1);
        accFill.transform.DOScaleX(accVal / 22f, 1);
        handlingFill.transform.DOScaleX(handlingVal * driftVal / handlingConst, 1);
    }


}
