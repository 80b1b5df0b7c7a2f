// The program's start: the host loads the menu, clicks through it and enters the game.
using System;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;

Host.Register();
SceneManager.LoadScene("menu");
Host.Run(1);
Console.WriteLine(Host.TopPlayers.text);

void Panels(string after) =>
    Console.WriteLine($"{after}: main panel {(Host.MainPanel.gameObject.activeSelf ? "shown" : "hidden")}, name panel {(Host.NamePanel.gameObject.activeSelf ? "shown" : "hidden")}");
Host.Play.onClick.Invoke();
Panels("Play");
Host.Back.onClick.Invoke();
Panels("Back");
Host.Play.onClick.Invoke();
Panels("Play");

Host.PlayerName.text = args.Length > 0 ? args[0] : "Agent";
Host.PlayerName.onSubmit.Invoke(Host.PlayerName.text);
Console.WriteLine($"Active scene: {SceneManager.GetActiveScene().name}");
