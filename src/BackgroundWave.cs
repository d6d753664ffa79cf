using UnityEngine;

public class BackgroundWave : MonoBehaviour
{
    public bool foreWave;

    public float direction = 1;

    public float waveMaxHeight = 1;

    public float waveMaxWidthBeforeExpire = 35.4f;

    public float waveSpeed = 1;
    Vector3 leftSpawnPoint;

    Vector3 rightSpawnPoint;

    void Start()
    {
        if (foreWave)
        {
            leftSpawnPoint = new Vector3(-23.64f, 0, 0);
            rightSpawnPoint = new Vector3(23.64f, 0, 0);
        }
        else
        {
            leftSpawnPoint = new Vector3(-23.68f, 0, 0);
            rightSpawnPoint = new Vector3(23.68f, 0, 0);
        }
    }

    void Update()
    {
        UpdateWaveBalance();
        RecycleWaveChunk();
    }

    void RecycleWaveChunk()
    {
        var pos = transform.position;
        // Chunks more than three spawn offsets behind the boat (about 71 units) jump five offsets
        // ahead, and the mirror case jumps back, so a fixed set of chunks keeps covering the view.
        if (pos.x <= PlayerBoat.Instance.transform.position.x + 3*leftSpawnPoint.x)
        {
            this.transform.position += 5 * rightSpawnPoint;
        }
        else if (pos.x >= PlayerBoat.Instance.transform.position.x + 3*rightSpawnPoint.x)
        {
            this.transform.position += 5 * leftSpawnPoint;
        }
    }
    void UpdateWaveBalance()
    {
        // Uses unscaled time so the bob keeps running while timeScale is 0 in the menus; the
        // offset is scaled by the frame's time, so the height swings waveMaxHeight either way.
        var yVariation = direction * (waveMaxHeight * waveSpeed * Mathf.Cos(Time.unscaledTime * waveSpeed)) * Time.unscaledDeltaTime;
        transform.position = new Vector3(transform.position.x, transform.position.y + yVariation, transform.position.z);
    }
}
