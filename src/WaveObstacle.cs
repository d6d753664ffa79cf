/*
 * Drives one wave obstacle: each frame it drifts left at one unit per second and bobs below
 * maximumHeight, and once lifeSpan has passed and it has sunk near its end point it tells its
 * WaveSpawner and destroys itself. While the boat touches it, the boat loses gravity and gains
 * drag.
 */
using UnityEngine;

public class WaveObstacle : MonoBehaviour
{
    public float horizontalSpeed = 1;

    public float verticalSpeed = 1;

    public float horizontalDirection = 1;

    public float lifeSpan = 15f;

    private WaveSpawner creator;

    public float maximumHeight;

    private float bornTime;

    Vector3 bornPosition;
    Vector3 finalPosition;

    // Start is called before the first frame update
    void Start()
    {
        bornTime = Time.time;
        bornPosition = this.transform.position;
        // The end point is one unit below the start; with a start at y 2 the wave is removed once
        // y is 1.3 or lower.
        finalPosition = bornPosition + new Vector3(0, -1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        MoveVertically();
        MoveHorizontally();
        CheckIfIsToDestroy();
    }

    private void CheckIfIsToDestroy()
    {
        if (Time.time - bornTime >= lifeSpan)
        {
            if (transform.position.y <= finalPosition.y+0.3f)
            {
                // SetCreator must have run by then, as WaveSpawner does right after spawning.
                creator.NotifyWaveDestruction();
                Destroy(this.gameObject);
            }
        }
    }

    void MoveHorizontally()
    {
        transform.position -= new Vector3(1 * Time.deltaTime, 0, 0);
    }

    void MoveVertically()
    {
        float amplitude = 0.025f;
        float frequency = 1f;
        // The step is per frame, not per second, at most 0.025 units, and its sign follows the
        // cosine of game time.
        float deltaYPosition = horizontalDirection * (amplitude * Mathf.Cos(Time.time * frequency));
        // A step that would rise past maximumHeight is skipped, not clamped.
        if (this.transform.position.y + deltaYPosition <= maximumHeight)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + deltaYPosition, transform.position.z);
        }
    }

    public void SetCreator(WaveSpawner ws)
    {
        this.creator = ws;
    }

    void OnCollisionStay2D(Collision2D col)
    {
        var rigidBody = col.gameObject.GetComponent<Rigidbody2D>();
        var boat = col.gameObject.GetComponent<PlayerBoat>();

        if (rigidBody != null && boat != null)
        {
            rigidBody.drag = 10;
            rigidBody.gravityScale = 0;
            PlayerBoat.Instance.touchingObstacleWave = true;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        var rigidBody = col.gameObject.GetComponent<Rigidbody2D>();
        var boat = col.gameObject.GetComponent<PlayerBoat>();

        if (rigidBody != null && boat != null)
        {
            rigidBody.drag = 0;
            rigidBody.gravityScale = 10;
            PlayerBoat.Instance.touchingObstacleWave = false;
            // The boat leaves with the current input as its horizontal speed, between -1 and 1,
            // and no vertical speed.
            rigidBody.velocity = Input.GetAxis("Horizontal") * Vector2.right;
        }
    }
}
