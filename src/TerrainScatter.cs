/*
 * Places a town's buildings 0.12 s after start. `Town_Spawn` takes Poisson-disc points from
 * `PoissonDiscSampling` and finds the one closest to the region's centre. It then instantiates a
 * random `building` prefab at every point, positioned relative to that closest point and scaled by
 * `displayRadius`.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainScatter : MonoBehaviour
{
   
    public float radius = 1;
    public Vector2 regionSize = Vector2.one;
    public int rejectionSamples = 30;
    public float displayRadius = 1;

    public GameObject[] building;
    public GameObject terrainGen;
    public List<Vector2> points;
    public int closest;
    
    

    void Town_Spawn()
    {
       

        points = PoissonDiscSampling.GeneratePoints(radius, regionSize, rejectionSamples);
        if (points != null)
        {

            closest = 0;
            int i = 0;
            // Only points nearer than 1000 to the centre can replace index 0.
            float closestDist = 1000;
            foreach (Vector2 point in points)
            {
                float Distance = Mathf.Sqrt(Mathf.Pow(((regionSize.x / 2) - point.x), 2) + Mathf.Pow(((regionSize.y / 2) - point.y), 2));
                if (closestDist > Distance)
                {
                    closestDist = Distance;
                    closest = i;
                }
                i++;
            }
            
            i = 0;
            
            foreach (Vector2 point in points)
            {

                // Offsets are relative to the central point and scaled by 10, so that point sits
                // at this object's origin. Point (4, 3) with centre (5, 5) gives (-10, 0, -20).
                Vector3 mypos = new Vector3(points[i].x - points[closest].x, 0, points[i].y - points[closest].y) * 10;

               // Range with an int upper bound excludes it, so any prefab index can be picked.
               GameObject build = Instantiate(building[Random.Range(0, building.Length)], transform.position, Quaternion.identity, gameObject.transform);

                build.transform.localScale = new Vector3(displayRadius, displayRadius, displayRadius);
                build.transform.localPosition = (mypos);
                i++;

            } 




        }


    }

    // Start is called before the first frame update
    void Start()
    {
        Invoke("Town_Spawn", 0.12f);


    }
}
