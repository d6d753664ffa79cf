using UnityEngine;

public class PlayButtonHandler : MonoBehaviour
{
    public static bool hasPlayed = false;
    public GameObject menu;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPlay()
    {
        // The static flag outlives scene reloads within the same run.
        PlayButtonHandler.hasPlayed = true;
        menu.SetActive(false);
    }
}
