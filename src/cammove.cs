using UnityEngine;

public class cammove : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject Town;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Orbits the Town object around the world up axis at 20 degrees per second.
        transform.RotateAround(Town.transform.position, Vector3.up, 20 * Time.deltaTime);
    }
}
