/*
 * Tests of the mask and the hazard zones, each entering the game from the menu through
 * GameTest.EnterGame and then driving frames with Host.Run. They check that the mask action
 * toggles the mask and its model, that dirt reaches the glass material, and that zones dirty, wear
 * and choke the player. A death writes a record, shows the death panel and leads back to the menu.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using Game;
using Game.PlayerComponents;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class HazardTests : GameTest
    {
        [Fact]
        public void MaskActionTogglesTheMaskAndEffectsReachTheGlass()
        {
            var mask = EnterGame().MaskController;
            var glass = mask.GetComponent<Renderer>().material;
            // maskModel is private, so it is read by reflection to get the model's GameObject.
            var model = ((Transform)typeof(MaskController).GetField("maskModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mask)).gameObject;

            mask.ApplyDirt(0.5f);
            Assert.Equal(0.5f, glass.GetFloat(MaskDirtEffect.ShaderPropertyDirtAmount));
            // The presses below come after the mask object is disabled and enabled again, so the
            // toggle is checked across that cycle.
            mask.gameObject.SetActive(false);
            mask.gameObject.SetActive(true);
            Host.Input.Mask.Press();
            Assert.False(mask.IsMaskOn);
            Assert.False(model.activeSelf);
            Assert.Equal(0, glass.GetFloat(MaskDirtEffect.ShaderPropertyDirtAmount));
            Host.Input.Mask.Press();
            Assert.True(mask.IsMaskOn);
            Assert.True(model.activeSelf);

            // 100 damage leaves 8 cracks and takes the mask off, and pressing the action then does
            // not put it back on.
            mask.TakeDamage(100, null);
            Assert.False(mask.IsMaskOn);
            Assert.Equal(8, Host.Cracks);
            Host.Input.Mask.Press();
            Assert.False(mask.IsMaskOn);
        }

        [Fact]
        public void ZonesDirtyWearAndChokeThePlayer()
        {
            var player = EnterGame();
            var mask = player.MaskController;
            player.transform.position = new Vector3(7, 0, 7);
            Host.Run(1);
            // Dirt stays at 0.3 over five more runs, so standing in this zone does not keep adding
            // to it.
            Assert.Equal(0.3f, mask.Dirt);
            Host.Run(5);
            Assert.Equal(0.3f, mask.Dirt);

            player.transform.position = new Vector3(10, 0, 10);
            // At (10, 0, 10) durability falls first while health holds at 20; health falls only
            // once the mask is off, and its first loss is 100/30, which makes 20 - 3.333 = 16.667.
            RunUntil(() => mask.Durability < 100);
            Assert.Equal(20, player.Health);
            RunUntil(() => !mask.IsMaskOn);
            RunUntil(() => player.Health < 20);
            Assert.Equal(0, mask.Durability);
            Assert.Equal(20 - 100 / 30f, player.Health, 3);

            // A fresh mask is put on before the zone at (17, 0, 17), where filters run out with
            // oxygen at 60 before the mask comes off; the first health loss there is 100/60, about
            // 1.667.
            mask.ChangeMask();
            mask.ToggleMask(true);
            var health = player.Health;
            player.transform.position = new Vector3(17, 0, 17);
            RunUntil(() => mask.Filters == 0);
            Assert.Equal(60, mask.Oxygen);
            Assert.True(mask.IsMaskOn);
            RunUntil(() => !mask.IsMaskOn);
            Assert.Equal(health, player.Health);
            RunUntil(() => player.Health < health);
            Assert.Equal(health - 100 / 60f, player.Health, 3);
        }

        [Fact]
        public void DeathSavesTheRecordShowsThePanelAndReturnsToTheMenu()
        {
            var player = EnterGame("Ola");
            Host.Run(120);
            player.Health = 1;
            Host.Input.Mask.Press();
            player.transform.position = new Vector3(17, 0, 17);
            float timeOfDeath;
            // GameTime is read before each frame, so timeOfDeath is the time at the start of the
            // frame the player dies in, and the saved score is its whole part.
            do
            {
                timeOfDeath = GameLogic.GameTime;
                Host.Run(1);
            }
            while (!player.IsDead);

            var saved = JsonConvert.DeserializeObject<DeathRecords>(File.ReadAllText(DataFile)).Records.Last();
            Assert.Equal(("Ola", (int)timeOfDeath, "Smog"), (saved.Name, saved.Score, saved.DeathSource));
            Assert.True(Host.DeathPanel.gameObject.activeSelf);
            Assert.False(Host.LivePanel.gameObject.activeSelf);
            Assert.Contains("zabity przez: Smog", Host.Score.text);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);

            // One frame after the return button the menu is active and its table lists the new
            // record.
            Host.Return.onClick.Invoke();
            Host.Run(1);
            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.Contains($"<align=right>Ola: {saved.Score}</align>", Host.TopPlayers.text);
        }
    }
}
