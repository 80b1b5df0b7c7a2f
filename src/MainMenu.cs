/*
 * Runs the menu scene: a main panel with Play and Quit, a name-entry panel reached through Play,
 * and a leaderboard of the five best scores from GameManager. Submitting a name stores it in
 * GameLogic.PlayerName and loads the game scene.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class MainMenu : MonoBehaviour
    {
        [SerializeField] private RectTransform rectMain;
        [SerializeField] private Button buttonPlay;
        [SerializeField] private Button buttonQuit;
        [SerializeField] private RectTransform rectPlay;
        [SerializeField] private TMP_InputField inputPlayerName;
        [SerializeField] private Button buttonBack;
        [SerializeField] private TextMeshProUGUI topPlayers;

        private void Start()
        {
            buttonPlay.onClick.AddListener(OnPlayButtonClicked);
            buttonQuit.onClick.AddListener(Application.Quit);
            buttonBack.onClick.AddListener(OnBackButtonClicked);

            // The game starts only when the name field is submitted, as with Enter.
            inputPlayerName.onSubmit.AddListener(OnPlayerNameSubmitted);

            DrawTopPlayers();
        }

        private void DrawTopPlayers()
        {
            var builder = new StringBuilder("Top agenci");
            builder.AppendLine();
            var records = GameManager.GetTopDeathRecordsScore(5);
            foreach (var record in records)
            {
                // The align tags are TextMeshPro rich text, and each record gets its own
                // right-aligned line under the title.
                builder.AppendLine($"<align=right>{record.Name}: {record.Score}</align>");
            }

            topPlayers.text = builder.ToString();
        }

        private void OnPlayerNameSubmitted(string playerName)
        {
            // Set before loading, because the static property survives the scene change and
            // HandlePlayerDeath reads it.
            GameLogic.PlayerName = playerName;
            GameManager.LoadScene("mapka");
        }

        private void OnPlayButtonClicked()
        {
            rectMain.gameObject.SetActive(false);
            rectPlay.gameObject.SetActive(true);
        }

        private void OnBackButtonClicked()
        {
            rectMain.gameObject.SetActive(true);
            rectPlay.gameObject.SetActive(false);
            // Clears the typed name so that a later Play starts from an empty field.
            inputPlayerName.text = "";
        }
    }
}
