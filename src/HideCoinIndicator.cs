using UnityEngine;

public class HideCoinIndicator : MonoBehaviour
{
    public GameObject coinI;
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        // The coin indicator is hidden while the game screen is active. This is checked every
        // physics step.
        if (UserInterface.Instance.screenObjects[(int)ScreenName.Game].activeInHierarchy)
        {
            coinI.SetActive(false);
        } else
        {
            coinI.SetActive(true);
        }
    }
}
