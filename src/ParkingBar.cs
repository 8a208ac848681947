using UnityEngine;
using UnityEngine.UI;

public class ParkingBar : MonoBehaviour {
    public Slider progressBar;
    public Text timerLabel;
}
