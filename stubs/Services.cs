// Stand-ins for the ad, own-ad and analytics services: each logs what it is asked. A rewarded video is
// watched at once when one is ready; whether one is ready is the host's setting.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalAdManager {
    public static readonly GlobalAdManager Instance = new GlobalAdManager();
    public bool videoReady = true;

    public bool hasVideo(string placement) => videoReady;
    public bool hasInterstitial() => videoReady;

    public void showInterstitial(int index, string placement, Action onClose) {
        showInterstitial(placement);
        onClose?.Invoke();
    }

    public void showInterstitial(string placement) => Debug.Log("ad: interstitial " + placement);

    public void showVideoAds(Action onReward, string placement) {
        Debug.Log("ad: video " + placement + (videoReady ? " watched" : " not ready"));
        if (videoReady) onReward();
    }
}

public class ZenmerexGamesManager : MonoBehaviour {
    public void showownad() => Debug.Log("ad: own ad");
}

public class AnalyticsManager : MonoBehaviour {
    public void levelEvent(string name, int value) => Debug.Log("analytics: " + name + " " + value);

    public void SendEventHit(string name, Dictionary<string, object> values) =>
        Debug.Log("analytics: " + name + " " + string.Join(", ", values));
}
