using UnityEngine;

public class GetCoordinate : MonoBehaviour
{
    public Vector3 Coordinate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Coordinate is written by SimplexNoise and copied to the local position every frame.
        gameObject.transform.localPosition = Coordinate;
    }
}
