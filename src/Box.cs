using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Box : MonoBehaviour
{
    AudioSource audioSource;

    bool playingSound = false;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Needs GameManager.Instance set and BoxFallingSounds non-empty, or Range returns 0 and
        // indexing fails.
        audioSource.clip = GameManager.Instance.BoxFallingSounds[UnityEngine.Random.Range(0, GameManager.Instance.BoxFallingSounds.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        // The flag makes the sound and delayed Destroy fire once, when the crate first drops to y
        // 0 or below.
        if (transform.position.y <= 0 && !playingSound)
        {
            playingSound = true;
            audioSource.Play();
            // The crate is removed only after its clip finishes, so the sound is not cut off.
            Destroy(this.gameObject, audioSource.clip.length);
        }
    }
}
