/*
 * Drives the in-game overlay. Every frame it shows the clock, the player's filter count and an
 * interact prompt while the player looks at something. On death it swaps the live panel for a
 * summary panel whose button returns to the menu. The static instance is how GameLogic reaches it.
 */
using System;
using System.Text;
using Game.PlayerComponents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class HUD : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textWatch;
        [SerializeField] private TextMeshProUGUI textFilters;
        [SerializeField] private TextMeshProUGUI textCollect;
        [SerializeField] private RectTransform recthud;
        [SerializeField] private RectTransform rectDeath;
        [SerializeField] private Button buttonReturn;
        [SerializeField] private TextMeshProUGUI textScore;
        
        public static HUD instance;

        private void Start()
        {
            // Set in Start, so GameLogic.HandlePlayerDeath can use it only after this runs; a
            // later HUD replaces it.
            instance = this;
            
            buttonReturn.onClick.AddListener(OnReturnButtonClicked);
        }

        private void OnReturnButtonClicked()
        {
            GameManager.LoadMenu();
        }

        public void SetDeathRecord(DeathRecord deathRecord)
        {
            var text = new StringBuilder($"agent: {deathRecord.Name}");
            text.AppendLine();
            text.AppendLine($"przetrwał: {deathRecord.Time}");
            text.AppendLine($"zabity przez: {deathRecord.DeathSource}");
            text.AppendLine($"score: {deathRecord.Score}");

            textScore.text = text.ToString();

            // Showing the death panel and hiding the live one go together; Update keeps writing
            // the live texts, but they stay hidden.
            rectDeath.gameObject.SetActive(true);
            recthud.gameObject.SetActive(false);
        }
        
        private void Update()
        {
            // Shows wall-clock time in 12-hour form, and is drawn even when no player exists.
            textWatch.text = DateTime.Now.ToString("hh:mm:ss");

            var player = GameLogic.MainPlayer;
            if (player == null)
                return;

            var filters = GameLogic.MainPlayer.MaskController.Filters;
            // Zero filters shows a word in place of the number.
            var filterText = filters > 0 ? filters.ToString() : "Brak";
            textFilters.text = "Filtry: " + filterText;

            // The prompt follows InteractionController's current target, which ItemBase.PickUp
            // clears, so the prompt vanishes on pickup.
            if (player.Interaction.CurrentLookHandler == null)
            {
                textCollect.text = string.Empty;
            }
            else
            {
                textCollect.text = "[E] Zbierz";
            }
        }
    }
}
