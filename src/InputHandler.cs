using UnityEngine;

/// <summary>
/// This class has no behaviour; input is read directly in PlayerBoat.
/// </summary>
public class InputHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
