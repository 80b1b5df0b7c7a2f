/*
 * Owns the saved list of death records and scene switching. The list is loaded once at startup
 * from a JSON file in Application.persistentDataPath. Every added record rewrites the whole file,
 * and GetTopDeathRecordsScore serves a descending leaderboard to the menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public static class GameManager
    {
        public static List<DeathRecord> DeathRecords { get; private set; } = new();

        /// <summary>
        /// Runs once, after the first scene has loaded, to fill DeathRecords from disk.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void Main()
        {
            LoadDeathRecords();
        }

        public static void LoadDeathRecords()
        {
            var path = Path.Combine(Application.persistentDataPath, "deathGraph.json");
            if (File.Exists(path))
            {
                var loadedData = File.ReadAllBytes(path);
                var json = Encoding.UTF8.GetString(loadedData);
                // The file holds a DeathRecords object rather than a bare array, and only its
                // Records list is kept.
                DeathRecords = JsonConvert.DeserializeObject<DeathRecords>(json).Records;
            }
            else
            {
                DeathRecords = new List<DeathRecord>();
            }

            Debug.Log($"Loaded {DeathRecords.Count} death records");

            // An empty or missing file is seeded with two placeholder records, and because
            // AddDeathRecord saves, they are written to disk at once.
            if (DeathRecords.Count == 0)
            {
                AddDeathRecord(new DeathRecord() { Name = "Dev", Score = 77 });
                AddDeathRecord(new DeathRecord() { Name = "Nova", Score = 247 });
            }
        }

        public static void AddDeathRecord(DeathRecord deathRecord)
        {
            // Appends first and then serialises the full list, so the file mirrors DeathRecords
            // after every call; two new records mean two writes of the growing list.
            DeathRecords.Add(deathRecord);
            var json = JsonConvert.SerializeObject(new DeathRecords { Records = DeathRecords });
            var saveData = Encoding.UTF8.GetBytes(json);
            var path = Path.Combine(Application.persistentDataPath, "deathGraph.json");
            File.WriteAllBytes(path, saveData);

            Debug.Log($"Saved death record: {deathRecord.Name}");
        }

        public static List<DeathRecord> GetTopDeathRecordsScore(int numRecords)
        {
            var records = DeathRecords.OrderByDescending(static record => record.Score).ToList();
            // Sorts a copy, so DeathRecords stays in insertion order; asking for 5 with 3 records
            // returns all 3, and numRecords must not be negative.
            return records.GetRange(0, Mathf.Min(numRecords, DeathRecords.Count));
        }

        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public static void LoadMenu()
        {
            LoadScene("menu");
        }
    }
}
