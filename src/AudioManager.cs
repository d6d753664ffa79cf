using UnityEngine;

public class AudioManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Every AudioSource on this object is switched on at start, whatever its enabled state in
        // the scene.
        AudioSource[] sources = GetComponents<AudioSource>();
        foreach (AudioSource source in sources)
        {
            source.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
