using UnityEngine;

public class WaveHorizontalMovement : MonoBehaviour
{

    public float WaveHorizontalSpeed = 0.01f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The step is per frame, not per second, so speed depends on frame rate.
        transform.position += new Vector3(WaveHorizontalSpeed, 0, 0);

    }
}
