using UnityEngine;

public class TownSpawn : MonoBehaviour
{
    public GameObject[] buildings;
    public GameObject[] Addons;
    // Start is called before the first frame update
    void Start()
    {
        // Only null is checked. buildings must hold at least one entry, or buildings[0] throws.
        if (buildings != null) 
        {
            Instantiate(buildings[0], transform.position, transform.rotation, gameObject.transform);

        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
