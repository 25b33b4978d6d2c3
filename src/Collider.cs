using UnityEngine;

/// <summary>
/// Empty component. Its name matches UnityEngine.Collider, so write the full name when the engine
/// type is meant.
/// </summary>
public class Collider : MonoBehaviour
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
