using System.Collections.Generic;
using UnityEngine;

public class LocalDataManager : CustomUnitySingletonPersistent<LocalDataManager> {

    readonly Dictionary<string, string> english = new Dictionary<string, string> {
        {"TargetTime", "Target time"},
    };

    public string localizedText(string key) {
        return english[key];
    }
}
