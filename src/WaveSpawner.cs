using UnityEngine;

public class WaveSpawner : MonoBehaviour
{

    public float spawnRange = 21;

    public float spawnDelay = 5f;

    private float lastWaveSpawned = 0;

    public int maximumWavesAtTime = 4;

    public GameObject[] wavePrefabs;

    public AudioClip[] waveSounds;

    private Transform lastSpawnedWave;

    private int spawnedWaves = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        SpawnWaveLogic();
    }

    void SpawnWaveLogic()
    {
        // At most maximumWavesAtTime waves at once, one per spawnDelay seconds; the count drops
        // when a wave ends its life or Reset removes it.
        if (spawnedWaves < maximumWavesAtTime)
        {
            if (Time.time - lastWaveSpawned >= spawnDelay)
            {
                SpawnWave();
            }
        }
    }

    void SpawnWave()
    {
        var waveIndex = Random.Range(0, wavePrefabs.Length);

        var go = Instantiate(wavePrefabs[waveIndex], this.transform);
        go.GetComponent<WaveObstacle>().SetCreator(this);
        // Spawns spawnRange units right of the camera, keeping the prefab's own height.
        go.transform.position = new Vector3(CameraHandler.Instance.transform.position.x + spawnRange, go.transform.position.y, 0);
        lastWaveSpawned = Time.time;
        spawnedWaves++;
    }

    public void NotifyWaveDestruction()
    {
        spawnedWaves--;
    }
}
