// Stand-in for DOTween: only the tweens the game uses. Nothing is drawn, so a tween ends at once:
// its end value is set, and an OnComplete callback runs as soon as it is given.
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

public class Tweener {
    public Tweener OnComplete(TweenCallback action) {
        action();
        return this;
    }
}

public static class ShortcutExtensions {
    public static Tweener DOScaleX(this Transform target, float endValue, float duration) {
        target.localScale = new Vector3(endValue, target.localScale.y, target.localScale.z);
        return new Tweener();
    }

    public static Tweener DOScale(this Transform target, float endValue, float duration) {
        target.localScale = new Vector3(endValue, endValue, endValue);
        return new Tweener();
    }
}
