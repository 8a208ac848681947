using UnityEngine;

// The car parks by staying within parkingRadius of the parking spot for holdTime seconds.
public class LevelClass : MonoBehaviour {

    // Three-star, two-star and limit seconds.
    public float[] timeLevel;
    public GameObject mapObject;
    public Transform startPoint, parkingSpot;
    public float parkingRadius = 2, holdTime = 3;

    internal bool isParking;
    float[] levelTimes;
    float parkedTime;

    // Its own time limits come back too, so that GameHud adds the car's extraTime once a start.
    public void initialize() {
        if (levelTimes == null) {
            levelTimes = (float[])timeLevel.Clone();
        }
        timeLevel = (float[])levelTimes.Clone();
        isParking = false;
        parkedTime = 0;
        GameHud.Instance.playercar.currentSkin.transform.position = startPoint.position;
    }

    public void mUpdate() {
        Vector3 carPosition = GameHud.Instance.playercar.currentSkin.transform.position;
        isParking = Vector3.Distance(carPosition, parkingSpot.position) < parkingRadius;
        parkedTime = isParking ? parkedTime + Time.deltaTime : 0;

        GameHud.Instance.closeToPark(1 - parkedTime / holdTime, isParking, holdTime - parkedTime);
        if (parkedTime >= holdTime) {
            GameHud.Instance.winGame();
        }
    }
}
