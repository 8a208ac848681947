using System;
using System.Collections.Generic;
using UnityEngine;

// Panels opened over a screen's base panel with goToPanel close again, last first, with goBack.
public class UserInterface : CustomUnitySingleton<UserInterface> {

    public GameObject[] screenObjects;
    public GameObject storePanel, levelSelect;

    GameObject basePanel;
    readonly List<GameObject> openPanels = new List<GameObject>();

    protected override void Start() {
        changeScreen(ScreenName.Titlescreen);
    }

    // Hiding the current screen and showing it again starts it afresh through its OnEnable.
    public void changeScreen(ScreenName screen, GameObject panel = null, Action callback = null) {
        foreach (GameObject screenObject in screenObjects) {
            screenObject.SetActive(false);
        }
        screenObjects[(int)screen].SetActive(true);

        if (panel != null) {
            goToPanel(panel);
        }
        callback?.Invoke();
    }

    public void setPanelEnabled() {
        foreach (GameObject panel in openPanels) {
            panel.SetActive(false);
        }
        openPanels.Clear();
        basePanel = null;
    }

    public void setBasePanel(GameObject panel) {
        basePanel = panel;
        panel.playTween(true);
    }

    public void setNewBasePanel(GameObject panel, Action callback = null) {
        if (basePanel != null) {
            basePanel.playTween(false);
        }
        basePanel = panel;
        if (panel != null) {
            panel.playTween(true);
        }
        callback?.Invoke();
    }

    public void goToPanel(GameObject panel) {
        openPanels.Add(panel);
        panel.playTween(true);
    }

    public void goBack() {
        if (openPanels.Count > 0) {
            openPanels[openPanels.Count - 1].playTween(false);
            openPanels.RemoveAt(openPanels.Count - 1);
        }
    }

    public bool isPanelActive(GameObject panel) {
        GameObject top = openPanels.Count > 0 ? openPanels[openPanels.Count - 1] : basePanel;
        return panel == top && panel.activeInHierarchy;
    }
}
