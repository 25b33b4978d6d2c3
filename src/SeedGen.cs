using UnityEngine;

/// <summary>
/// Empty component. The seed is chosen in Mapgen.Start.
/// </summary>
public class SeedGen : MonoBehaviour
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
