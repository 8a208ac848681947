/*
 * Fills the fail screen from the HUD's state and shows its continue button only while a video ad
 * is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailPanel : MonoBehaviour {

    readonly string[] titleStrings = { "You crashed!", "Time over!", "Busted!", "Cargo Dropped!" };
    public Text timeTargetLabel, titleLabel;

    public GameObject continueButton;


    void OnEnable() {
        timeTargetLabel.text = CustomUnitySingletonPersistent<LocalDataManager>.Instance.localizedText("TargetTime") + " " + UtilParking.FormatSeconds(GameHud.Instance.currentLevel.timeLevel[0]);
        // Index 0 is a crash at zero health and index 1 is running out of time.
        titleLabel.text = titleStrings[GameHud.Instance.failReasonIndex];
    }

    protected void Update() {
        continueButton.SetActive(GlobalAdManager.Instance.hasVideo("video"));

    }


}
