// Stand-in for the engine's UI controls (UnityEngine.UI), events (UnityEngine.Events) and scene
// manager (UnityEngine.SceneManagement). Values set on a toggle or slider raise onValueChanged, as
// in the engine, whether the user or a script sets them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Component
    {
        private bool on;

        public UnityEvent onValueChanged { get; } = new UnityEvent();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(); }
        }
    }

    public class Slider : Component
    {
        private float current;

        public UnityEvent onValueChanged { get; } = new UnityEvent();
        public float value
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes by index, each built by code of the host's.</summary>
        public static readonly List<(string Name, Action Build)> BuildSettings = new List<(string Name, Action Build)>();

        /// <summary>Unloads the scene's objects at the end of the frame, then builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.SceneToLoad = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.SceneToLoad = BuildSettings.FindIndex(s => s.Name == sceneName);
    }
}
