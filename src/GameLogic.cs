/*
 * Keeps the current run's static state (elapsed time, score, collected items, player name and live
 * Actor) and turns spawn, despawn and death into events and saved records. Actor.Awake calls
 * HandleSpawnPlayer, which resets the counters before raising OnSpawnPlayer, and Update advances
 * GameTime each frame. HandlePlayerDeath builds a DeathRecord, saves it through GameManager, shows
 * it on the HUD and frees the cursor.
 */
using System;
using Game.PlayerComponents;
using UnityEngine;

namespace Game
{
    public class GameLogic : MonoBehaviour
    {
        public static event SpawnPlayerDelegate OnSpawnPlayer;
        public static event SpawnPlayerDelegate OnDespawnPlayer;
        public delegate void SpawnPlayerDelegate(Actor actor);

        public static float GameTime { get; private set; }
        public static float GameScore { get; private set; }
        public static int CollectedItems { get; private set; }
        public static string PlayerName { get; set; }
        public static Actor MainPlayer { get; private set; }

        public static void HandleSpawnPlayer(Actor actor)
        {
            // The counters are reset only here, so each spawn starts a fresh run; PlayerName is
            // kept because MainMenu sets it before the scene loads.
            GameTime = 0.0f;
            GameScore = 0.0f;
            CollectedItems = 0;

            MainPlayer = actor;

            OnSpawnPlayer?.Invoke(actor);
        }

        private void Update()
        {
            GameTime += Time.deltaTime;
        }

        public static void HandleDespawnPlayer(Actor actor)
        {
            MainPlayer = null;

            OnDespawnPlayer?.Invoke(actor);
        }

        public static void HandlePlayerDeath(Actor actor, IDamageSource damageSource)
        {
            // Score adds the truncated score, the item count and the whole seconds survived: a
            // score of 0.0, 3 items and 45.7 s give 0 + 3 + 45 = 48.
            var deathRecord = new DeathRecord
            {
                Name = PlayerName,
                Score = (int)GameScore + CollectedItems + (int)GameTime,
                CollectedItems = CollectedItems,
                Date = DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss"),
                Time = GameTime.ToString("0.00"),
                Position = actor.transform.position.ToString(),
                DeathSource = damageSource.DamageSourceName,
            };

            GameManager.AddDeathRecord(deathRecord);
            // HUD.instance is assigned in HUD.Start, so a death before any HUD has started throws
            // here.
            HUD.instance.SetDeathRecord(deathRecord);
            UnlockCursor();
        }

        private static void UnlockCursor()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
}
