using System.Reflection;
using Game;
using Game.ItemComponents;
using Game.PlayerComponents;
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
        public static RectTransform MainPanel, NamePanel, LivePanel, DeathPanel;
        public static TextMeshProUGUI Watch, Filters, Collect, Score;
        public static Button Return;
        public static ItemFilter Filter;
        public static ItemMask MaskItem;

        public static InputSystem_Actions.PlayerActions Input => GameLogic.MainPlayer.InputActions.Player;

        /// <summary>
        /// The crack count uploaded to the player's mask glass.
        /// </summary>
        public static float Cracks
        {
            get
            {
                var block = new MaterialPropertyBlock();
                GameLogic.MainPlayer.GetComponent<Renderer>().GetPropertyBlock(block);
                return block.GetFloat(Shader.PropertyToID("_CrackCount"));
            }
        }

        public static void Register()
        {
            SceneManager.AddScene("menu", BuildMenu);
            SceneManager.AddScene("mapka", BuildMapka);
            BuildActorPrefab();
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

        /// <summary>
        /// The map: game logic, the HUD, the items along the player's way, then the player.
        /// </summary>
        private static void BuildMapka()
        {
            new GameObject("GameLogic").AddComponent<GameLogic>();
            var canvas = Panel("HUD", null);
            LivePanel = Panel("Live", canvas);
            Watch = Ui<TextMeshProUGUI>("Watch", LivePanel);
            Filters = Ui<TextMeshProUGUI>("Filters", LivePanel);
            Collect = Ui<TextMeshProUGUI>("Collect", LivePanel);
            DeathPanel = Panel("Death", canvas);
            DeathPanel.gameObject.SetActive(false);
            Score = Ui<TextMeshProUGUI>("Score", DeathPanel);
            Return = Ui<Button>("Return", DeathPanel);
            Set(canvas.gameObject.AddComponent<HUD>(), "textWatch", Watch, "textFilters", Filters, "textCollect", Collect,
                "recthud", LivePanel, "rectDeath", DeathPanel, "buttonReturn", Return, "textScore", Score);

            Filter = Place<ItemFilter>("Filter", 5, 0.5f);
            Set(Place<ZoneTrapDirt>("DirtTrap", 7, 1, true), "dirtOnEnter", 0.3f);
            Place<ZoneRadiation>("Radiation", 10, 3, true);
            MaskItem = Place<ItemMask>("Mask", 13, 0.5f);
            Place<ZoneSmog>("Smog", 17, 4, true);
            Actor.Create();
        }

        /// <summary>
        /// A placeholder box at (along, 0, along), on the diagonal the player walks.
        /// </summary>
        private static T Place<T>(string name, float along, float size, bool trigger = false) where T : Component
        {
            var box = new GameObject(name).AddComponent<BoxCollider>();
            box.isTrigger = trigger;
            box.transform.position = new Vector3(along, 0, along);
            box.size = new Vector3(size, size, size);
            return box.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// "Prefabs/Actor": the player's body and controllers, the mask glass renderer and the mask
        /// model as a child, wired as the prefab holds them.
        /// </summary>
        private static void BuildActorPrefab()
        {
            var root = new GameObject("Actor");
            Resources.Add("Prefabs/Actor", root);
            var maskModel = new GameObject("Mask").transform;
            maskModel.SetParent(root.transform);
            var body = root.AddComponent<CharacterController>();
            var actor = root.AddComponent<Actor>();
            var mask = root.AddComponent<MaskController>();
            var interaction = root.AddComponent<InteractionController>();
            var move = root.AddComponent<MoveController>();
            var cracks = root.AddComponent<MaskCrackEffect>();
            var dirt = root.AddComponent<MaskDirtEffect>();
            cracks.targetRenderer = dirt.targetRenderer = root.AddComponent<Renderer>();
            actor.MaskController = mask;
            actor.Interaction = interaction;
            interaction.Actor = actor;
            Set(mask, "actor", actor, "maskCrackEffect", cracks, "maskDirtEffect", dirt, "maskModel", maskModel);
            Set(interaction, "hitScanPoint", root.transform);
            Set(move, "actor", actor, "controller", body);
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
