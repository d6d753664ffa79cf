// The game's one scene, built as the Unity editor loads it: every object with its scripts, the
// values a designer sets and the wiring the scripts expect.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's whole scene in code and returns handles to the pieces the host and tests
/// drive. Load first calls Engine.Restart, so each call discards every object from an earlier load
/// and starts the clock at zero. It then creates the prefabs, the boat, camera, wave spawner, goal,
/// crates, sea chunks, audio and UI, and fills in the fields the scripts read. Scripts are only
/// added here; their Awake and Start run on the next Engine.Step, so callers step at least once
/// before relying on them.
/// </summary>
public class Scene
{
    public GameManager Game;

    public PlayerBoat Boat;

    public FinalPoint Goal;

    public PlayButtonHandler Play;

    public Transform Sea;

    public AudioManager Audio;

    public static Scene Load()
    {
        Engine.Restart();
        var scene = new Scene();

        // Prefabs sit under an inactive holder, so only their copies run.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        // Copies take the box's own activeSelf, which stays true, so crates made from it are
        // active once parented outside the inactive holder.
        var box = Solid("Box", 0, 0, 0.5f, 0.5f, prefabs.transform);
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<AudioSource>();
        box.AddComponent<Box>();
        var wave = Solid("Wave", 0, 0, 2, 3, prefabs.transform);
        wave.AddComponent<WaveObstacle>().maximumHeight = 0.5f;

        var boat = Solid("Boat", 0, 0.5f, 3, 1);
        boat.tag = "Player";
        boat.AddComponent<Rigidbody2D>().mass = 2;
        scene.Boat = boat.AddComponent<PlayerBoat>();
        scene.Boat.movementForce = 1.5f;

        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraHandler>().cameraTarget = boat;

        var spawner = Make("WaveSpawner");
        // The spawner starts inactive, so none of its scripts run while the menu is up; the tests
        // expect StartGame to switch it on.
        spawner.SetActive(false);
        spawner.AddComponent<WaveSpawner>().wavePrefabs = new[] { wave };

        // The goal sits 80 units to the right of the boat's start and is 20 tall, so the boat
        // reaches it only by moving right.
        scene.Goal = Solid("FinalPoint", 80, 0, 1, 20).AddComponent<FinalPoint>();

        var holder = Make("BoxHolder");
        var positions = new Vector3[6];
        for (int i = 0; i < positions.Length; i++)
        {
            // Six crates 0.5 apart, centred on the boat: x runs -1.25, -0.75, -0.25, 0.25, 0.75,
            // 1.25. At y 1.3 with half-height 0.25 their bottoms sit at 1.05, just above the
            // boat's top at 1.0.
            positions[i] = new Vector3(i * 0.5f - 1.25f, 1.3f, 0);
            // Instantiate would name each copy "Box(Clone)", so the name is set here.
            Object.Instantiate(box, positions[i], Quaternion.identity, holder.transform).name = "Box " + i;
        }
        // The same array that placed the crates is handed to BoxHolder, and the tests compare
        // crate positions after a reset against it.
        holder.AddComponent<BoxHolder>().BoxPositions = positions;

        scene.Sea = Make("Sea").transform;
        foreach (var fore in new[] { true, false })
        {
            for (int i = -2; i <= 2; i++)
            {
                // Five fore chunks 23.64 apart at y -1 and five back chunks 23.68 apart at y -0.5,
                // so each row spans x from about -47 to 47. Fore chunks come first among the Sea's
                // children.
                var chunk = Make(fore ? "Fore wave" : "Back wave", scene.Sea, i * (fore ? 23.64f : 23.68f), fore ? -1 : -0.5f);
                var background = chunk.AddComponent<BackgroundWave>();
                background.foreWave = fore;
                background.waveMaxHeight = 0.5f;
                chunk.AddComponent<WaveHorizontalMovement>();
            }
        }

        var audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        // The second source starts disabled; the tests expect AudioManager to enable it.
        audio.AddComponent<AudioSource>().enabled = false;
        scene.Audio = audio.AddComponent<AudioManager>();

        var canvas = Make("Canvas");
        var menu = Make("MainMenuPanel", canvas.transform);
        scene.Play = Make("PlayButton", menu.transform).AddComponent<PlayButtonHandler>();
        scene.Play.menu = menu;
        var victory = Make("VictoryPanel", canvas.transform);
        victory.SetActive(false);

        scene.Game = Make("GameManager").AddComponent<GameManager>();
        scene.Game.ResetButton = Make("ResetButton", canvas.transform).AddComponent<Button>();
        scene.Game.MainMenuPanel = menu;
        scene.Game.VictoryPanel = victory;
        scene.Game.scoreFieldText = Make("Score", victory.transform).AddComponent<Text>();
        scene.Game.WaveSpawner = spawner;
        // Vector3 is a struct, so this stores the boat's position at load, (0, 0.5, 0), and later
        // moves of the boat do not change it.
        scene.Game.PlayerSpawnPoint = boat.transform.position;
        scene.Game.BoxPrefab = box;
        scene.Game.BoxHolder = holder;
        // The clips are 22050/44100 = 0.5 s and 44100/44100 = 1 s long.
        scene.Game.BoxFallingSounds = new[]
        {
            AudioClip.Create("Splash 1", 22050, 1, 44100, false),
            AudioClip.Create("Splash 2", 44100, 1, 44100, false),
        };
        return scene;
    }

    /// <summary>
    /// Positions are set as world positions; with the default parent the object is a root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// The collider's size is its full width and height around the object's position.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height, Transform parent = null)
    {
        var go = Make(name, parent, x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }
}
