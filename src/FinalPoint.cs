using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCollisionEnter2D(Collision2D col)
    {
        // Only a collider tagged Player ends the round.
        if (col.collider.CompareTag("Player")){
        GameManager.Instance.ShowVictoryScreen();
        }
    }
}
