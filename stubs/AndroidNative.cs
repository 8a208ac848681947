// Stand-in for the Android plugin. The proxy plays the phone: it answers with the advertising id and
// limit-tracking flag that the host set, by a message to the object named GooglePlayUtils.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    public static T Instance => GameObject.Find(typeof(T).Name).GetComponent<T>();
}

public class GP_AdvertisingIdLoadResult {
    public bool success;
    public string id;
    public bool isLimitAdTrackingEnabled;

    public GP_AdvertisingIdLoadResult(bool success) {
        this.success = success;
    }
}

public static class AN_GooglePlayUtilsProxy {
    public static string advertisingId = "";
    public static bool limitAdTracking;

    public static void GetAdvertisingId() {
        GameObject.Find("GooglePlayUtils").SendMessage("OnAdvertisingIdLoaded", advertisingId + "|" + limitAdTracking);
    }
}
