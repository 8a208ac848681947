using UnityEngine;

// When the scene has none, one is made and kept across scenes.
public class CustomUnitySingletonPersistent<T> : CustomUnitySingleton<T> where T : MonoBehaviour {

    public static new T Instance {
        get {
            if (CustomUnitySingleton<T>.Instance == null) {
                GameObject singleton = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(singleton);
                singleton.AddComponent<T>();
            }
            return CustomUnitySingleton<T>.Instance;
        }
    }
}
