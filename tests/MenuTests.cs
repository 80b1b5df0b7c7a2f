/*
 * Holds GameTest, the base of every test class, and the menu tests. Each test gets a new temporary
 * data folder and a scene reset, so records saved by one test never reach another, and test
 * parallelization is turned off because all of this state is static. Start can write records to
 * deathGraph.json before loading the menu, EnterGame submits a name to reach the map and returns
 * the spawned player, and RunUntil steps frames until a condition holds.
 */
using System.IO;
using System.Linq;
using Example;
using Game;
using Game.PlayerComponents;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the program anew on an empty data folder, through the example's scenes.
    /// </summary>
    public abstract class GameTest
    {
        /// <summary>
        /// A static constructor runs once, before the first test object is made.
        /// </summary>
        static GameTest() => Host.Register();

        protected GameTest()
        {
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            // Reset removes the scene's objects and makes the next LoadScene run the
            // AfterSceneLoad methods again.
            SceneManager.Reset();
        }

        protected static string DataFile => Path.Combine(Application.persistentDataPath, "deathGraph.json");

        protected static void Start(params (string Name, int Score)[] saved)
        {
            // With no records no file is written, so the game meets an empty data folder, as on a
            // first start.
            if (saved.Length > 0)
            {
                var records = saved.Select(r => new DeathRecord { Name = r.Name, Score = r.Score }).ToList();
                File.WriteAllText(DataFile, JsonConvert.SerializeObject(new DeathRecords { Records = records }));
            }
            SceneManager.LoadScene("menu");
            // One frame runs the menu's Starts.
            Host.Run(1);
        }

        /// <summary>
        /// Submits a name from the menu, so "mapka" spawns the player; one frame runs the Starts.
        /// </summary>
        protected static Actor EnterGame(string name = "Ala")
        {
            Start();
            Host.PlayerName.onSubmit.Invoke(name);
            Host.Run(1);
            return GameLogic.MainPlayer;
        }

        protected static void RunUntil(System.Func<bool> done)
        {
            // Stops after 1000 frames, so a condition that never holds fails the assert below
            // instead of looping forever.
            for (var i = 0; i < 1000 && !done(); i++)
                Host.Run(1);
            Assert.True(done());
        }
    }

    public class MenuTests : GameTest
    {
        [Fact]
        public void FirstStartSeedsTheTableAndLaterStartsReadTheFile()
        {
            Start();
            // A first start with no file seeds Nova and Dev, Nova first, and writes them to the
            // file.
            Assert.Equal(new[] { "Nova", "Dev" }, GameManager.GetTopDeathRecordsScore(5).Select(r => r.Name));
            Assert.Contains("\"Nova\"", File.ReadAllText(DataFile));

            // Reset keeps the data folder, so the second start reads the two records back instead
            // of seeding again.
            SceneManager.Reset();
            Start();
            Assert.Equal(2, GameManager.DeathRecords.Count);
            Assert.Equal("Nova", GameManager.GetTopDeathRecordsScore(1).Single().Name);
        }

        [Fact]
        public void TableShowsTheFiveBestBestFirst()
        {
            // Six records in, five rows out, best first: A with 10 is left out, and the text's
            // final line break yields the empty last entry.
            Start(("A", 10), ("B", 60), ("C", 30), ("D", 50), ("E", 20), ("F", 40));
            var rows = Host.TopPlayers.text.Split('\n', System.StringSplitOptions.TrimEntries);
            Assert.Equal(new[] { "Top agenci", "<align=right>B: 60</align>", "<align=right>D: 50</align>",
                "<align=right>F: 40</align>", "<align=right>C: 30</align>", "<align=right>E: 20</align>", "" }, rows);
        }

        [Fact]
        public void PlayBackAndQuitSwitchPanels()
        {
            Start();
            Host.Play.onClick.Invoke();
            Assert.False(Host.MainPanel.gameObject.activeSelf);
            Assert.True(Host.NamePanel.gameObject.activeSelf);

            Host.PlayerName.text = "Ala";
            Host.Back.onClick.Invoke();
            Assert.True(Host.MainPanel.gameObject.activeSelf);
            Assert.False(Host.NamePanel.gameObject.activeSelf);
            // Back also clears the name typed in.
            Assert.Equal("", Host.PlayerName.text);

            var quit = false;
            void OnQuit() => quit = true;
            // Quit is seen through Application.quitting, which the stub's Quit raises; the handler
            // comes off at once because the event is static.
            Application.quitting += OnQuit;
            Host.Quit.onClick.Invoke();
            Application.quitting -= OnQuit;
            Assert.True(quit);
        }

        [Fact]
        public void SubmittingANameEntersTheGame()
        {
            Start();
            Host.Play.onClick.Invoke();
            Host.PlayerName.onSubmit.Invoke("Ala");
            // Both hold straight after the submit, before any frame runs.
            Assert.Equal("Ala", GameLogic.PlayerName);
            Assert.Equal("mapka", SceneManager.GetActiveScene().name);
        }
    }
}
