using UnityEngine;

public class GameController : CustomUnitySingleton<GameController> {

    public float throttle {
        get {
            return Mathf.Max(Input.GetAxis("Vertical"), 0);
        }
    }

    public float reverse {
        get {
            return Mathf.Max(-Input.GetAxis("Vertical"), 0);
        }
    }
}
