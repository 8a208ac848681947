using System;
using UnityEngine;
using DG.Tweening;

public static class Utils {

    const float TWEEN_TIME = 0.3f;

    public static void playTween(this GameObject gameObject, bool show, Action<GameObject> callback = null) {
        if (show) {
            gameObject.SetActive(true);
            gameObject.transform.localScale = Vector3.zero;
        }
        gameObject.transform.DOScale(show ? 1 : 0, TWEEN_TIME).OnComplete(() => {
            gameObject.SetActive(show);
            callback?.Invoke(gameObject);
        });
    }

    // The two below are called every frame, so they tween only when the state changes.
    public static void setVisibleTween(this GameObject gameObject, bool visible) {
        gameObject.setActiveTween(visible, true);
    }

    public static void setActiveTween(this GameObject gameObject, bool active, bool tween) {
        if (gameObject.activeSelf != active) {
            if (tween) {
                gameObject.playTween(active);
            } else {
                gameObject.SetActive(active);
            }
        }
    }
}
