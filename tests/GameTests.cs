using System.Linq;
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
        // Any fraction of a frame rounds up: 0.5 s gives 30 frames.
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
        // The scene is expected to come up with time frozen until StartGame.
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.MainMenuPanel.activeSelf);
        Assert.False(game.ResetButton.gameObject.activeSelf);

        // The flag is static and an earlier test may have left it true, so it is cleared to show
        // OnPlay sets it.
        PlayButtonHandler.hasPlayed = false;
        scene.Play.OnPlay();
        Assert.True(PlayButtonHandler.hasPlayed);
        Assert.False(scene.Play.menu.activeSelf);

        // Cleared first so the next assertion shows StartGame turns it back on.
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
        // Two delays plus 0.1 s give two spawns, which the maximum of 2 allows.
        Run(spawner.spawnDelay * 2 + 0.1f);
        Assert.Equal(2, waves.childCount);

        scene.Game.ResetGame();
        Engine.Step(Frame);
        scene.Play.OnPlay();
        scene.Game.StartGame();
        Run(spawner.spawnDelay);
        // One delay after the restart gives exactly one wave, so none from the first round remain
        // under the spawner.
        Assert.Equal(1, waves.childCount);
    }

    [Fact]
    public void HeldAxisSteersTheBoatOnlyOnceControlsAreOn()
    {
        var scene = Launch(play: false);
        var body = scene.Boat.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", -1);
        // Time is unfrozen by hand so physics runs even though StartGame has not been called; the
        // held axis must still leave velocity x at 0.
        Time.timeScale = 1;
        Run(0.5f);
        Assert.Equal(0, body.velocity.x);

        scene.Game.StartGame();
        Engine.Step(Frame);
        // With the default force of 1.5 the expected velocity after one frame is -1.5 × 1/60 =
        // -0.025.
        Assert.Equal(-scene.Boat.movementForce * Frame, body.velocity.x, 0.0001);

        scene.Boat.touchingObstacleWave = true;
        Engine.Step(Frame);
        // While touching a wave, velocity x is expected to be exactly -3 after a single frame.
        Assert.Equal(-3, body.velocity.x);
    }

    [Theory]
    [InlineData(50, true, false)]
    [InlineData(310, true, false)]
    [InlineData(40, false, false)]
    [InlineData(320, false, false)]
    [InlineData(20, false, true)]
    [InlineData(340, false, true)]
    public void BalanceFollowsTheTilt(float angle, bool outOfBalance, bool lowBalance)
    {
        // Balance is checked straight after loading, with no frame stepped.
        var boat = Scene.Load().Boat;
        // Because eulerAngles wraps into 0..360, 310 and 340 stand for tilts of -50 and -20, so
        // each pair tests the same tilt on both sides.
        boat.transform.rotation = Quaternion.Euler(0, 0, angle);
        boat.rotationRestoreEnabled = true;
        Assert.Equal(outOfBalance, boat.OutOfBalance());
        Assert.Equal(lowBalance, boat.LowBalance());
        Assert.False(boat.rotationRestoreEnabled);
    }

    [Fact]
    public void CameraFollowsTheBoatAlongXWhileTimeRuns()
    {
        var scene = Launch();
        var camera = CameraHandler.Instance.transform;
        var start = camera.position;
        Input.SetAxis("Horizontal", 1);
        Run(2);
        // After 2 s the camera has moved at least 0.1 right yet stays at least 0.1 behind the
        // boat, while keeping its y and z.
        Assert.InRange(camera.position.x, 0.1f, scene.Boat.transform.position.x - 0.1f);
        Assert.Equal((start.y, start.z), (camera.position.y, camera.position.z));

        var moved = camera.position;
        // Neither frozen time nor turning follow off may move the camera.
        Time.timeScale = 0;
        Run(0.5f);
        Time.timeScale = 1;
        CameraHandler.Instance.FollowEnabled = false;
        Run(0.5f);
        Assert.Equal(moved, camera.position);
    }

    [Fact]
    public void SpawnerSendsOneWavePerDelayUpToItsMaximum()
    {
        var waves = Launch().Game.WaveSpawner.transform;
        var spawner = waves.GetComponent<WaveSpawner>();
        spawner.maximumWavesAtTime = 2;
        Run(spawner.spawnDelay);
        // The first wave appears at the camera's x plus spawnRange, to within 0.1.
        Assert.Equal(CameraHandler.Instance.transform.position.x + spawner.spawnRange, waves.Cast<Transform>().Single().position.x, 0.1);

        Run(spawner.spawnDelay * 2);
        // After three delays only two waves exist, as the maximum is 2.
        Assert.Equal(2, waves.childCount);
        spawner.NotifyWaveDestruction();
        Engine.Step(Frame);
        // Only a notification is sent and no wave is removed, so one more frame gives a third
        // child.
        Assert.Equal(3, waves.childCount);
    }

    [Fact]
    public void WaveDriftsLeftBelowItsMaximumAndIsRemovedOnceSunkAfterItsLife()
    {
        var waves = Launch().Game.WaveSpawner.transform;
        var spawner = waves.GetComponent<WaveSpawner>();
        spawner.maximumWavesAtTime = 1;
        Run(spawner.spawnDelay);
        var wave = waves.Cast<Transform>().Single().GetComponent<WaveObstacle>();
        var (born, bornY) = (Time.time, wave.transform.position.y);
        do
        {
            var x = wave.transform.position.x;
            Engine.Step(Frame);
            Assert.True(wave.transform.position.x < x && wave.transform.position.y <= wave.maximumHeight);
        }
        while (wave != null && Time.time < 60);
        // The C# object survives its destruction, so its fields can still be read: it lived at
        // least lifeSpan and sank more than 0.6 below where it spawned.
        Assert.True(wave == null && Time.time - born >= wave.lifeSpan && wave.transform.position.y < bornY - 0.6f);

        Run(spawner.spawnDelay);
        Assert.Equal(1, waves.childCount);
    }

    [Fact]
    public void WaveHoldsTheBoatWhileTouchingAndLetsItGoAtTheHeldAxis()
    {
        var scene = Launch();
        var body = scene.Boat.GetComponent<Rigidbody2D>();
        Run(scene.Game.WaveSpawner.GetComponent<WaveSpawner>().spawnDelay);
        var wave = scene.Game.WaveSpawner.transform.Cast<Transform>().Single();
        var before = (body.drag, body.gravityScale, scene.Boat.touchingObstacleWave);
        var away = new Vector3(-100, 50, 0);
        // The wave and the first crate are both moved out of reach, so for 0.1 s the boat touches
        // neither and its drag, gravity scale and flag must not change.
        wave.position = scene.Game.BoxHolder.transform.Cast<Transform>().First().position = away;
        Run(0.1f);
        Assert.Equal(before, (body.drag, body.gravityScale, scene.Boat.touchingObstacleWave));

        wave.position = scene.Boat.transform.position;
        Run(0.1f);
        // While the wave overlaps it, the boat is expected to have drag 10, gravity scale 0 and
        // the touching flag set.
        Assert.Equal((10f, 0f, true), (body.drag, body.gravityScale, scene.Boat.touchingObstacleWave));

        Input.SetAxis("Horizontal", 0.5f);
        wave.position = away;
        Engine.Step(Frame);
        Assert.Equal((0f, 10f, false), (body.drag, body.gravityScale, scene.Boat.touchingObstacleWave));
        // One frame after the wave leaves, with the axis at 0.5, the expected values are drag 0,
        // gravity scale 10, flag cleared and velocity x exactly 0.5.
        Assert.Equal(0.5f, body.velocity.x);
    }

    [Fact]
    public void SeaChunksLeftBehindJumpAcrossAndBobWhileFrozen()
    {
        var scene = Launch(play: false);
        // Child 2 is the middle fore chunk, at x 0 and y -1.
        var chunk = scene.Sea.Cast<Transform>().ElementAt(2);
        var y = chunk.position.y;
        // The chunk rises over 1.5 s and sinks over the next 1.5 s although time stays frozen
        // behind the menu.
        Run(1.5f);
        var top = chunk.position.y;
        Run(1.5f);
        Assert.True(top > y && chunk.position.y < top);

        var boatX = scene.Boat.transform.position.x;
        // A chunk 48 from the boat stays put; one 72 behind jumps 5 × 23.64 = 118.2 ahead to 46.2,
        // and one 72 ahead jumps back to -46.2, holding there to within 0.05 over three frames.
        foreach (var (from, to) in new[] { (-48f, -48f), (-72f, -72 + 5 * 23.64f), (72f, 72 - 5 * 23.64f) })
        {
            chunk.position = new Vector3(boatX + from, y, 0);
            for (var frame = 0; frame < 3; frame++)
            {
                Engine.Step(Frame);
                Assert.Equal(boatX + to, chunk.position.x, 0.05);
            }
        }
    }

    [Fact]
    public void CrateThatFallsSplashesAndIsLostAfterItsSound()
    {
        var scene = Launch();
        var crate = scene.Game.BoxHolder.transform.Cast<Transform>().First().GetComponent<Box>();
        var audio = crate.GetComponent<AudioSource>();
        // At y -0.1 the crate splashes within one frame, playing one of the two falling clips.
        crate.transform.position = new Vector3(0, -0.1f, 0);
        Engine.Step(Frame);
        Assert.True(audio.isPlaying);
        Assert.Contains(audio.clip, scene.Game.BoxFallingSounds);

        // The crate lasts until just before its clip ends and is gone within 0.05 s after, leaving
        // 5 of the 6 crates delivered.
        Run(audio.clip.length - 0.05f);
        Assert.True(crate != null);
        Run(0.1f);
        Assert.True(crate == null);
        Assert.Equal(5, scene.Game.GetDeliveredBoxesCount());
    }

    [Fact]
    public void BoatReachingTheGoalShowsTheVictoryScreen()
    {
        var scene = Launch();
        var goalX = scene.Goal.transform.position.x;
        // A crate at the goal must not count as reaching it; only the boat does, in one frame,
        // which freezes time, hides Reset and reports all 6 crates.
        scene.Game.BoxHolder.transform.Cast<Transform>().First().position = new Vector3(goalX, 2, 0);
        Run(0.1f);
        Assert.False(scene.Game.VictoryPanel.activeSelf);

        scene.Boat.transform.position = new Vector3(goalX, 0.5f, 0);
        Engine.Step(Frame);
        Assert.True(scene.Game.VictoryPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(scene.Game.ResetButton.gameObject.activeSelf);
        Assert.Equal("Boxes Collected: 6", scene.Game.scoreFieldText.text);
    }

    [Fact]
    public void ResetBringsTheRoundBackBehindTheMenu()
    {
        var scene = Launch();
        var game = scene.Game;
        var crates = game.BoxHolder.transform.Cast<Transform>().ToList();
        var positions = game.BoxHolder.GetComponent<BoxHolder>().BoxPositions;
        Run(game.WaveSpawner.GetComponent<WaveSpawner>().spawnDelay);
        // The crates, the boat and its velocity are disturbed before reset, so the checks show
        // each is put back.
        crates[0].position = new Vector3(5, 5, 0);
        scene.Boat.transform.position = new Vector3(10, 3, 0);
        scene.Boat.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 0);
        game.ResetGame();
        Engine.Step(Frame);
        Assert.True(game.MainMenuPanel.activeSelf);
        Assert.False(game.WaveSpawner.activeSelf);
        Assert.Equal(0, game.WaveSpawner.transform.childCount);
        // Crates that were only moved are the same objects after reset, back at their start
        // positions.
        Assert.True(crates.SequenceEqual(game.BoxHolder.transform.Cast<Transform>()));
        Assert.Equal(positions, crates.Select(c => c.position));
        Input.SetAxis("Horizontal", 1);
        // Behind the menu, holding the axis for 0.5 s must leave the boat at its spawn point.
        Run(0.5f);
        Assert.Equal(game.PlayerSpawnPoint, scene.Boat.transform.position);

        crates[1].position = new Vector3(0, -1, 0);
        // 1.1 s outlasts the longer 1 s clip, so the dropped crate is destroyed before the reset.
        Run(1.1f);
        game.ResetGame();
        Engine.Step(Frame);
        var rebuilt = game.BoxHolder.transform.Cast<Transform>().ToList();
        Assert.Equal(positions, rebuilt.Select(c => c.position));
        // With a crate lost, reset rebuilds all six as new objects, and every old one compares
        // equal to null.
        Assert.True(crates.All(crate => crate == null));

        rebuilt[2].position = new Vector3(0, -1, 0);
        Engine.Step(Frame);
        // Here reset comes a frame after the drop, before the crate's sound ends; 1.1 s later all
        // six start positions are still filled.
        game.ResetGame();
        Run(1.1f);
        Assert.Equal(positions, game.BoxHolder.transform.Cast<Transform>().Select(c => c.position));
    }

    [Fact]
    public void ExitQuitsTheApplication()
    {
        var quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Launch().Game.ExitGame();
        // The handler is removed before asserting so later tests' exits do not set this local.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void AudioManagerEnablesEverySourceAtStart()
    {
        var audio = Launch(play: false).Audio;
        // Launch steps one frame even without Play, so the AudioManager has run by now and the
        // second source, added disabled, must now be enabled.
        Assert.All(audio.GetComponents<AudioSource>(), source => Assert.True(source.enabled));
    }
}
