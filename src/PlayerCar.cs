using UnityEngine;

public class PlayerCar : MonoBehaviour {

    public GameObject[] skins;

    public GameObject currentSkin {
        get {
            return skins[DataManager.Instance.currentCar];
        }
    }

    void OnEnable() {
        foreach (GameObject skin in skins) {
            skin.SetActive(skin == currentSkin);
        }
    }

    void OnCollisionEnter(Collision collision) {
        GameHud.Instance.onPlayerCollision();
    }
}
