using System.IO;
using UnityEngine;

// Saved after each change made here, and on quit and pause for those other classes make directly.
public class DataManager : CustomUnitySingletonPersistent<DataManager> {

    public class PersistentObject {
        public int diamonds;
        public bool[] boughtCars = new bool[10];
        public bool isFirstSession = true;
        public int unlockedLevels = 1;
        public int[] levelStars = new int[0];
    }

    public PersistentObject persistentObject;
    public int currentCar;
    public int currentLevelNormal;

    string savePath {
        get {
            return Path.Combine(Application.persistentDataPath, "progress.json");
        }
    }

    void Awake() {
        if (File.Exists(savePath)) {
            persistentObject = JsonUtility.FromJson<PersistentObject>(File.ReadAllText(savePath));
            persistentObject.isFirstSession = false;
        } else {
            persistentObject = new PersistentObject();
        }
    }

    void save() {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(savePath, JsonUtility.ToJson(persistentObject));
    }

    void OnApplicationQuit() {
        save();
    }

    void OnApplicationPause(bool paused) {
        save();
    }

    int levelCount {
        get {
            return LevelContainer.Instance.levels.Length;
        }
    }

    public void levelComplete(int stars) {
        System.Array.Resize(ref persistentObject.levelStars, levelCount);
        persistentObject.levelStars[currentLevelNormal] = Mathf.Max(persistentObject.levelStars[currentLevelNormal], stars);
        persistentObject.unlockedLevels = Mathf.Max(persistentObject.unlockedLevels, Mathf.Min(currentLevelNormal + 2, levelCount));
        save();
    }

    public void setNextLevel() {
        currentLevelNormal = Mathf.Min(currentLevelNormal + 1, levelCount - 1);
    }

    public void resetProgress() {
        persistentObject = new PersistentObject();
        currentLevelNormal = 0;
        save();
    }

    public void unlockAllLevels() {
        persistentObject.unlockedLevels = levelCount;
        save();
    }
}
