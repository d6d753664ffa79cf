using UnityEngine;

/// <summary>
/// Scene component exposing box positions; Start and Update do nothing.
/// </summary>
public class BoxHolder : MonoBehaviour
{
    /// <summary>
    /// Public field, so Unity serializes it and designers edit it.
    /// </summary>
    public Vector3[] BoxPositions;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
} 
