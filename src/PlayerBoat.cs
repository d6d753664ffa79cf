/*
 * Moves the player's boat sideways from the Horizontal axis on each physics step once GameManager
 * enables its controls, and reports how far it has tipped.
 */
using UnityEngine;

public class PlayerBoat : MonoBehaviour
{

    public bool rotationRestoreEnabled;

    public float movementForce = 1f;

    public bool outOfControl = false;

    public static PlayerBoat Instance { get; set; }

    float rigidBodyMass = 0;

    Rigidbody2D rigidBody2D;

    bool balancing = false;

    bool controllersEnabled = false;

    public bool touchingObstacleWave = false;


    // Start is called before the first frame update
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        rigidBody2D = GetComponent<Rigidbody2D>();
        rigidBodyMass = rigidBody2D.mass;
    }

    private void FixedUpdate()
    {
        ProcessPlayerInput();
    }

    public void ProcessPlayerInput()
    {
        if (!controllersEnabled)
            return;

        var horizontalInput = Input.GetAxis("Horizontal");
        // Force is scaled by mass, so the acceleration is movementForce times the input whatever
        // the mass.
        Vector3 newForce = new Vector3(horizontalInput * movementForce * rigidBodyMass, 0, 0);


        if (touchingObstacleWave)
        {
            // On an obstacle wave the velocity is set outright to 3 units per second times the
            // input, with no vertical part.
            rigidBody2D.velocity = Vector2.right * horizontalInput * 3;
        } else
        {
            rigidBody2D.AddForce(newForce);
            }
    }

    public bool OutOfBalance()
    {
        // Euler z runs from 0 to 360, so a tilt of -50 degrees reads 310 and counts; true past 45
        // degrees either way.
        return (transform.rotation.eulerAngles.z >= 45) && (transform.rotation.eulerAngles.z <= 315);
    }

    public bool LowBalance()
    {
        // Calling this also clears rotationRestoreEnabled.
        rotationRestoreEnabled = false;
        return (transform.rotation.eulerAngles.z <= 30) || (transform.rotation.eulerAngles.z >= 330);
    }

    public void EnableControllers(bool value)
    {
        this.controllersEnabled = value;
    }
}
