/*
 * Asks a proxy for the device advertising ID, then parses the pipe-delimited reply in
 * OnAdvertisingIdLoaded into a GP_AdvertisingIdLoadResult and raises ActionAdvertisingIdLoaded
 * with it.
 */
using UnityEngine;

public class GooglePlayUtils : SA_Singleton<GooglePlayUtils> {

    /// <summary>
    /// An empty delegate lets the event be raised without subscribers.
    /// </summary>
    public static  System.Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded = delegate {};

    void Awake() {
		DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// To load player advertising ID call this method.
    /// Once operation is completed ActionAdvertisingIdLoaded would be raised
    /// </summary>
    public void GetAdvertisingId() {
        AN_GooglePlayUtilsProxy.GetAdvertisingId();
    }

    private void OnAdvertisingIdLoaded(string data) {
        // Expects "id|flag", e.g. "abc|true" gives id "abc" with limited tracking on.
        string[] tokens = data.Split('|');

        string advertisingId = tokens[0];
        bool isLimitAdTrackingEnabled = System.Convert.ToBoolean(tokens[1]);
        GP_AdvertisingIdLoadResult result;
        // An empty id yields an unsuccessful result without id or flag set.
        if(advertisingId != null && advertisingId.Length > 0) {
            result = new GP_AdvertisingIdLoadResult(true);
            result.id = advertisingId;
            result.isLimitAdTrackingEnabled = isLimitAdTrackingEnabled;
        } else {
            result = new GP_AdvertisingIdLoadResult(false);
        }
        ActionAdvertisingIdLoaded(result);
    }
}
