using UnityEngine;

/// <summary>
/// Logs this object's Renderer every frame, or null when none is attached.
/// </summary>
public class Planedetector : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(gameObject.GetComponent<Renderer>());
    }
}
