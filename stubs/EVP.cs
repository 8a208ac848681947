// Stand-in for the vehicle-physics asset: the fields the game sets and reads. Physics is not rebuilt.
using UnityEngine;

namespace EVP;

public class VehicleController : MonoBehaviour {
    public float maxSpeedForward, maxSpeedReverse, maxSteerAngle, defaultGroundGrip;
}

public class VehicleCameraController : MonoBehaviour {
    public Transform target;
}

public class RigidbodyPause : MonoBehaviour {
    public bool pause;
}
