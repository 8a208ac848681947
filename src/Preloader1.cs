/*
 * Plays the logo tween and, once it finishes, navigates to the game scene.
 */
using UnityEngine;

public class Preloader1 : MonoBehaviour {

    public GameObject logo;
    
    // Use this for initialization
    void Start () {
        Utils.playTween(logo, true, callback: o => {
            TransitionManager.Instance.navigateToScene("GameScene");
        });
    }
}
