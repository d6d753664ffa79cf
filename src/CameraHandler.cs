using UnityEngine;

public class CameraHandler : MonoBehaviour
{

    public GameObject cameraTarget;
    public bool FollowEnabled = true;
    public static CameraHandler Instance;
    // Start is called before the first frame update
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (FollowEnabled)
        {
            FollowTarget();
        }
    }

    public void FollowTarget()
    {
        // Only x follows the target; y and z stay put. With factor 2*deltaTime the camera closes
        // about 3% of the gap per frame at 60 fps, and stops while timeScale is 0.
        transform.position = Vector3.Lerp(transform.position, new Vector3(cameraTarget.transform.position.x, transform.position.y, transform.position.z), 2 * Time.deltaTime);
                                             
    }
}
