/*
 * Tests of the map scene: GameLogic's spawn and despawn events and resets, walking and turning
 * from move and look input, picking up items the player looks at, and the HUD texts. Host.Run(1)
 * is one frame, as GameTest.EnterGame notes.
 */
using System.Text.RegularExpressions;
using Example;
using Game;
using Game.PlayerComponents;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests : GameTest
    {
        [Fact]
        public void SpawnResetsTheRunAndDespawnClearsThePlayer()
        {
            var spawned = 0;
            var despawned = 0;
            // Local counters count the static events; the finally block unsubscribes them, since a
            // static event would keep them after this test.
            void OnSpawn(Actor actor) => spawned++;
            void OnDespawn(Actor actor) => despawned++;
            GameLogic.OnSpawnPlayer += OnSpawn;
            GameLogic.OnDespawnPlayer += OnDespawn;
            try
            {
                var player = EnterGame();
                Assert.Equal(1, spawned);
                // The spawned player is a new instance, not the registered prefab.
                Assert.NotSame(Resources.Load<Actor>("Prefabs/Actor"), player);
                Host.Run(10);
                // The spawn resets GameTime; the frame in EnterGame plus these ten give 1.1, which
                // fits 0.1 seconds of game time per frame.
                Assert.Equal(1.1f, GameLogic.GameTime, 3);

                // Spawning the same player again zeroes time, score and collected items and raises
                // OnSpawnPlayer a second time.
                GameLogic.HandleSpawnPlayer(player);
                Assert.Equal(0, GameLogic.GameTime);
                Assert.Equal(0, GameLogic.GameScore);
                Assert.Equal(0, GameLogic.CollectedItems);
                Assert.Equal(2, spawned);

                GameLogic.HandleDespawnPlayer(player);
                Assert.Null(GameLogic.MainPlayer);
                Assert.Equal(1, despawned);
            }
            finally
            {
                GameLogic.OnSpawnPlayer -= OnSpawn;
                GameLogic.OnDespawnPlayer -= OnDespawn;
            }
        }

        [Fact]
        public void MoveAndLookInputWalkAndTurnThePlayer()
        {
            var player = EnterGame();
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            Host.Input.Move.SetValue(new Vector2(0, 1));
            Host.Run(10);
            // Ten frames forward give z = 1.0; ten frames back then end at 0.2, not at 0, so the
            // two directions do not cover the same distance.
            Assert.Equal(1.0f, player.transform.position.z, 3);
            Host.Input.Move.SetValue(new Vector2(0, -1));
            Host.Run(10);
            Assert.Equal(0.2f, player.transform.position.z, 3);
            // y stays 0 because the CharacterController stub puts any position at or below 0 onto
            // the floor.
            Assert.Equal(0, player.transform.position.y);

            Host.Input.Move.SetValue(new Vector2(0, 0));
            Host.Input.Look.SetValue(new Vector2(180, -1000));
            Host.Run(1);
            // A forward of (0.866, -0.5, 0) is a turn of 90 degrees from +z toward +x and a pitch
            // of 30 degrees downward.
            var forward = player.transform.forward;
            Assert.Equal(-0.5f, forward.y, 3);
            Assert.Equal(0.866f, forward.x, 3);
        }

        [Fact]
        public void LookingAtAnItemShowsThePromptAndInteractCollectsIt()
        {
            var player = EnterGame();
            Host.Input.Look.SetValue(new Vector2(90, 0));
            Host.Run(1);
            // Look is zeroed after one frame, so the frames that follow keep that heading; from
            // (3, 0, 3) the filter item is what the player looks at.
            Host.Input.Look.SetValue(new Vector2(0, 0));
            player.transform.position = new Vector3(3, 0, 3);
            Host.Run(2);
            Assert.Same(Host.Filter, player.Interaction.CurrentLookHandler);
            Assert.Equal("[E] Zbierz", Host.Collect.text);

            Host.Input.Interact.Press();
            Host.Run(1);
            Assert.Equal(2, player.MaskController.Filters);
            // Checked with ==, which Unity objects overload so that a destroyed object equals
            // null.
            Assert.True(Host.Filter == null);

            player.MaskController.TakeDamage(40, null);
            // 40 damage gives 3 cracks; picking up the mask item at (12, 0, 12) restores
            // durability to 100, clears the cracks and uses up the item.
            Assert.Equal(3, Host.Cracks);
            player.transform.position = new Vector3(12, 0, 12);
            Host.Run(1);
            Assert.Same(Host.MaskItem, player.Interaction.CurrentLookHandler);
            Host.Input.Interact.Press();
            Host.Run(1);
            Assert.Equal(100, player.MaskController.Durability);
            Assert.Equal(0, Host.Cracks);
            Assert.True(Host.MaskItem == null);

            Host.Input.Look.SetValue(new Vector2(180, 0));
            Host.Run(1);
            Assert.Null(player.Interaction.CurrentLookHandler);
        }

        [Fact]
        public void HudShowsClockFiltersAndPrompt()
        {
            var player = EnterGame();
            Host.Run(1);
            Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), Host.Watch.text);
            Assert.Equal("Filtry: 1", Host.Filters.text);
            // One filter at the start, and an empty prompt while nothing is looked at.
            Assert.Equal("", Host.Collect.text);

            player.MaskController.RemoveFilter();
            Host.Run(1);
            // Once no filter is left, the count is replaced by the word Brak.
            Assert.Equal("Filtry: Brak", Host.Filters.text);
        }
    }
}
