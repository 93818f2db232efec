// Stand-in for the Unity engine: time, input, waiting, quitting and loading scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        // Game time, a fixed step each frame, so that a run repeats.
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { None, R }

    // The host sets what is held and pressed; a pressed key is down for one frame.
    public static class Input
    {
        public static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        public static bool GetButton(string buttonName) => buttonsHeld.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? Mathf.Clamp(value, -1, 1) : 0.0f;
        public static bool GetKeyDown(KeyCode key) => keysPressed.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded at the end of the frame; an unknown name loads nothing.
        public static void LoadScene(string sceneName)
        {
            if (Engine.Scenes.ContainsKey(sceneName))
                Engine.sceneToLoad = sceneName;
            else
                Console.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
