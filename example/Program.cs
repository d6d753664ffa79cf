// The host's part, as the Unity player does it: loads the scene, runs frames of 1/60 s, clicks the
// menu's buttons and holds the steering axis at the first argument (1 when none).
using System;
using System.Globalization;
using UnityEngine;

var axis = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 1;
var scene = Scene.Load();
var game = scene.Game;
Application.quitting += () =>
{
    Console.WriteLine("Application.quitting: the run ends");
    Environment.Exit(0);
};

Run(60);
Console.WriteLine($"Main menu shown: {game.MainMenuPanel.activeSelf}; clicking Play, Horizontal held at {axis}");
scene.Play.OnPlay();
game.StartGame();
Input.SetAxis("Horizontal", axis);
for (var frame = 1; !game.VictoryPanel.activeSelf && Time.time < 120; frame++)
{
    Run(1);
    if (frame % 60 == 0)
    {
        Console.WriteLine($"{Time.time,4:F0} s  boat {scene.Boat.transform.position}  camera x {CameraHandler.Instance.transform.position.x:F2}"
            + $"  waves {game.WaveSpawner.transform.childCount}  crates {game.GetDeliveredBoxesCount()}");
    }
}
Console.WriteLine($"Victory panel shown: {game.VictoryPanel.activeSelf}; score text: \"{game.scoreFieldText.text}\"");

Input.SetAxis("Horizontal", 0);
Console.WriteLine("Clicking Reset");
game.ResetGame();
Run(60);
Console.WriteLine($"Main menu shown: {game.MainMenuPanel.activeSelf}; boat at {scene.Boat.transform.position}; crates {game.GetDeliveredBoxesCount()}");
Console.WriteLine("Clicking Exit");
game.ExitGame();
Console.WriteLine("Exit did not quit");
return 1;

static void Run(int frames)
{
    for (var frame = 0; frame < frames; frame++)
    {
        Engine.Step(1 / 60f);
    }
}
