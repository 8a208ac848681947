// Stand-in for Unity's scene loading and UI components: only the members the game calls.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The host builds the scene of the given name.
        public static Action<string> sceneBuilder;

        public static void LoadScene(string sceneName) {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList()) Object.Destroy(g);
            sceneBuilder(sceneName);
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }

    public class Image : Component { }

    public class Slider : Component {
        public float value;
    }

    public class Button : Component {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent {
            Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}
