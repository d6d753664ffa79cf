using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene and drives it as the example does: frames, the buttons' methods and
/// the held axis.
/// </summary>
public class GameTests
{
    const float Frame = 1 / 60f;

    static void Run(float seconds)
    {
        for (var frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Step(Frame);
        }
    }

    static Scene Launch(bool play = true)
    {
        var scene = Scene.Load();
        Engine.Step(Frame);
        if (play)
        {
            scene.Play.OnPlay();
            scene.Game.StartGame();
        }
        return scene;
    }

    [Fact]
    public void LaunchWaitsFrozenBehindTheMenuUntilPlay()
    {
        var scene = Launch(play: false);
        var game = scene.Game;
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.MainMenuPanel.activeSelf);
        Assert.False(game.ResetButton.gameObject.activeSelf);

        PlayButtonHandler.hasPlayed = false;
        scene.Play.OnPlay();
        Assert.True(PlayButtonHandler.hasPlayed);
        Assert.False(scene.Play.menu.activeSelf);

        game.ResetButton.interactable = false;
        game.StartGame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.MainMenuPanel.activeSelf);
        Assert.True(game.ResetButton.gameObject.activeSelf && game.ResetButton.interactable);
        Assert.True(game.WaveSpawner.activeSelf);
    }

    [Fact]
    public void NextRoundAfterResetGetsNewWaves()
    {
        var scene = Launch();
        var waves = scene.Game.WaveSpawner.transform;
        var spawner = waves.GetComponent<WaveSpawner>();
        spawner.maximumWavesAtTime = 2;
        Run(spawner.spawnDelay * 2 + 0.1f);
        Assert.Equal(2, waves.childCount);

        scene.Game.ResetGame();
        Engine.Step(Frame);
        scene.Play.OnPlay();
        scene.Game.StartGame();
        Run(spawner.spawnDelay);
        Assert.Equal(1, waves.childCount);
    }
}
