/*
 * Runs the round cycle through the global time scale. Awake freezes the world behind the main
 * menu, StartGame resumes it and hands control to the boat and the wave spawner, and
 * ShowVictoryScreen pauses again and scores the crates still held. ResetGame rebuilds the wave
 * spawner, the boat and the crates in that order and shows the menu. Crates must stay children of
 * BoxHolder for GetDeliveredBoxesCount to see them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; a later one does not replace it, and other classes reach
    /// this object only through it.
    /// </summary>
    public static GameManager Instance { get; set; }

    public Button ResetButton;

    public GameObject MainMenuPanel;

    public GameObject VictoryPanel;

    public int BOXES_MAXIMUM_AMOUNT = 6;

    public Text scoreFieldText;

    /// <summary>
    /// Filled by UpdateScoreField; a score of 3 shows as Boxes Collected: 3.
    /// </summary>
    private static string SCORE_FIELD_CONTENT = "Boxes Collected: {0}";

    public int roundScore;

    public GameObject WaveSpawner;

    public Vector3 PlayerSpawnPoint;

    public GameObject BoxPrefab;

    public GameObject BoxHolder;

    private int PlayerCoins;

    public AudioClip[] BoxFallingSounds;

    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }

        // Time stays frozen until StartGame; BackgroundWave uses unscaled time, so the sea still
        // moves behind the menu.
        Time.timeScale = 0;
        ResetButton.gameObject.SetActive(false);


    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartGame()
    {
        Time.timeScale = 1f;
        ResetButton.interactable = true;
        MainMenuPanel.SetActive(false);
        // The boat reads input only after this call; ResetPlayer turns it off again.
        PlayerBoat.Instance.EnableControllers(true);
        WaveSpawner.SetActive(true);
        ResetButton.gameObject.SetActive(true);
    }

    public void ShowVictoryScreen()
    {
        Time.timeScale = 0;
        ResetButton.interactable = false;
        VictoryPanel.SetActive(true);
        ResetButton.gameObject.SetActive(false);
        // The score counts the crates under BoxHolder still above the sea; a crate that fell is
        // lost even while its sound still plays.
        roundScore = GetDeliveredBoxesCount();
        UpdateScoreField();
    }

    public void ResetGame()
    {
        Debug.Log("Reseting...");
        Time.timeScale = 0;
        ResetButton.gameObject.SetActive(false);
        MainMenuPanel.SetActive(true);
        VictoryPanel.SetActive(false);

        ResetWaveSpawner();
        ResetPlayer();
        ResetBoxes();
        // Time runs again after the reset while the menu is up, but the boat has no controls until
        // StartGame.
        Time.timeScale = 1f;

    }

    private void ResetBoxes()
    {
        // With a full set of held crates they are reused in place; otherwise all are destroyed
        // and a fresh full set is made. BoxPositions must hold at least BOXES_MAXIMUM_AMOUNT
        // entries.
        if (GetDeliveredBoxesCount() >= BOXES_MAXIMUM_AMOUNT)
        {
            var i = 0;
            var boxPositions = BoxHolder.GetComponent<BoxHolder>().BoxPositions;
            // Children keep sibling order, so child i takes BoxPositions[i]; each is reactivated
            // and has its velocity and rotation cleared.
            foreach (Transform t in this.BoxHolder.transform)
            {
                t.gameObject.SetActive(true);
                t.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                t.gameObject.transform.position = boxPositions[i];
                t.gameObject.transform.rotation = Quaternion.identity;
                Debug.Log(t.gameObject.name + " " + t.gameObject.transform.position);
                i++;
            }
        }
        else
        {
            // Children are copied to a list first and then destroyed; Destroy takes effect at the
            // end of the frame.
            var currentBoxes = new List<GameObject>();

            foreach (Transform t in this.BoxHolder.transform)
            {
                currentBoxes.Add(t.gameObject);
            }

            for (int x = 0; x < currentBoxes.Count; x++)
            {
                Destroy(currentBoxes[x]);
            }
            var boxPositions = BoxHolder.GetComponent<BoxHolder>().BoxPositions;

            for (int x = 0; x < BOXES_MAXIMUM_AMOUNT; x++)
            {
                // With the default maximum of six, the new crates are named Box 0 to Box 5.
                var b = Instantiate(BoxPrefab, boxPositions[x], Quaternion.identity, this.BoxHolder.transform);
                b.name = "Box " + x;
            }
        }
    }

    public void ResetPlayer()
    {
        PlayerBoat.Instance.transform.position = PlayerSpawnPoint;
        PlayerBoat.Instance.transform.rotation = Quaternion.identity;
        PlayerBoat.Instance.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        PlayerBoat.Instance.EnableControllers(false);
    }

    private void ResetWaveSpawner()
    {
        var currentWaves = new List<GameObject>();

        foreach (Transform t in this.WaveSpawner.transform)
        {
            currentWaves.Add(t.gameObject);
        }
        
        // Each destroyed wave is reported to the spawner, as a wave's own end reports it, so its
        // count of live waves starts the next round at zero.
        for (int x = 0; x < currentWaves.Count; x++)
        {
            WaveSpawner.GetComponent<WaveSpawner>().NotifyWaveDestruction();
            Destroy(currentWaves[x]);
        }

        // While inactive, the spawner stops calling SpawnWaveLogic until StartGame turns it on.
        WaveSpawner.SetActive(false);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Counts every child above y 0, the height at which a Box starts its falling sound, so sunk
    /// crates are left out even before they are destroyed.
    /// </summary>
    public int GetDeliveredBoxesCount()
    {
        var count = 0;
        foreach (Transform t in BoxHolder.transform)
        {
            if (t.position.y > 0)
            {
                count++;
            }
        }
        return count;
    }

    public void UpdateScoreField()
    {
        scoreFieldText.text = string.Format(SCORE_FIELD_CONTENT, roundScore.ToString());
    }
}
