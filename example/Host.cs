using System;
using System.Reflection;
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays the host's part: builds in code what the scenes "menu" and "mapka" would hold, with
    /// serialized fields set by name as Unity's loader sets them, and steps frames.
    /// </summary>
    public static class Host
    {
        public static Button Play, Quit, Back;
        public static TMP_InputField PlayerName;
        public static TextMeshProUGUI TopPlayers;
        public static RectTransform MainPanel, NamePanel;

        public static void Register()
        {
            SceneManager.AddScene("menu", BuildMenu);
            SceneManager.AddScene("mapka", BuildMapka);
        }

        public static void Run(int frames)
        {
            for (var i = 0; i < frames; i++)
                Time.Step(0.1f);
        }

        private static void BuildMenu()
        {
            var canvas = Panel("Canvas", null);
            MainPanel = Panel("MainPanel", canvas);
            Play = Ui<Button>("Play", MainPanel);
            Quit = Ui<Button>("Quit", MainPanel);
            NamePanel = Panel("NamePanel", canvas);
            NamePanel.gameObject.SetActive(false);
            PlayerName = Ui<TMP_InputField>("PlayerName", NamePanel);
            Back = Ui<Button>("Back", NamePanel);
            TopPlayers = Ui<TextMeshProUGUI>("TopPlayers", canvas);
            Set(canvas.gameObject.AddComponent<MainMenu>(), "rectMain", MainPanel, "buttonPlay", Play, "buttonQuit", Quit,
                "rectPlay", NamePanel, "inputPlayerName", PlayerName, "buttonBack", Back, "topPlayers", TopPlayers);
        }

        private static void BuildMapka()
        {
        }

        private static RectTransform Panel(string name, Transform parent)
        {
            var panel = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            panel.SetParent(parent);
            return panel;
        }

        private static T Ui<T>(string name, Transform parent) where T : Component =>
            Panel(name, parent).gameObject.AddComponent<T>();

        /// <summary>
        /// Sets serialized fields by name, private ones of base classes included.
        /// </summary>
        private static void Set(object target, params object[] namesAndValues)
        {
            for (var i = 0; i < namesAndValues.Length; i += 2)
            {
                var name = (string)namesAndValues[i];
                FieldInfo field = null;
                for (var type = target.GetType(); field == null; type = type.BaseType)
                    field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(target, namesAndValues[i + 1]);
            }
        }
    }
}
