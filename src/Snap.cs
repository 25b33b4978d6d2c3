using UnityEngine;

public class Snap : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        RaycastHit hit;
        // Drops the object to the first collider straight below along its local down. If nothing
        // is hit, it stays where it is.
        if (Physics.Raycast(transform.position, -transform.up, out hit, Mathf.Infinity))
            {
                transform.position = hit.point;

            }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
