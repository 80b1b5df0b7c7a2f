// The program's start: the host loads the menu, clicks through it, plays the map to a death and
// returns to the menu, then quits.
using System;
using Example;
using Game;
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

Host.Run(1);
void Hud() => Console.WriteLine($"HUD: {Host.Watch.text} | {Host.Filters.text} | prompt '{Host.Collect.text}'");
Hud();
Host.Input.Look.SetValue(new Vector2(90, 0));
Host.Run(1);
Host.Input.Look.SetValue(new Vector2(0, 0));
Walk(() => Host.Collect.text != "");
Console.WriteLine($"Player at {GameLogic.MainPlayer.transform.position}");
Hud();
Host.Input.Interact.Press();
Host.Run(2);
Hud();

var player = GameLogic.MainPlayer;
var mask = player.MaskController;
void Walk(Func<bool> done)
{
    Host.Input.Move.SetValue(new Vector2(0, 1));
    for (var i = 0; i < 400 && !done(); i++)
        Host.Run(1);
    Host.Input.Move.SetValue(new Vector2(0, 0));
}
void Mask() => Console.WriteLine($"Mask on: {mask.IsMaskOn}, durability {mask.Durability:0.##}, cracks {Host.Cracks}, dirt {mask.Dirt}");
Host.Input.Mask.Press();
Mask();
Host.Input.Mask.Press();
Mask();
Walk(() => mask.Dirt > 0);
Mask();
Walk(() => mask.Durability < 100);
Host.Run(100);
Mask();
Walk(() => Host.Collect.text != "");
Host.Input.Interact.Press();
Host.Run(1);
Mask();
Walk(() => mask.Filters < 2);
for (var i = 0; i < 2000 && !player.IsDead; i++)
    Host.Run(1);
Console.WriteLine(Host.Score.text);

Host.Return.onClick.Invoke();
Host.Run(1);
Console.WriteLine(Host.TopPlayers.text);
Application.quitting += () =>
{
    Console.WriteLine("Application.quitting: the host stops.");
    Environment.Exit(0);
};
Host.Quit.onClick.Invoke();
Console.WriteLine("Quit did not stop the host.");
return 1;
