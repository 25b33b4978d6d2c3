/*
 * Builds a town around this object and joins its buildings with path pieces. `Town_Spawn` sizes
 * the sample region to twice `Mapgen.townsize` and gets Poisson-disc points. The point nearest the
 * region centre becomes `closest`. It places `building[0]` there at scale 10 × `displayRadius` and
 * `building[1]` at every other point at scale 20 ×, all offset so `closest` is the local origin,
 * then calls `path`. `path` walks consecutive points in list order. For each pair it lays an L of
 * `pathing` pieces: first along X at the start point's Y, then a corner piece, then along Y at the
 * end X.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

public class Test : MonoBehaviour
{

    public float radius = 1;
    public Vector2 regionSize = Vector2.one;
    public int rejectionSamples = 30;
    public float displayRadius = 1;

    public GameObject[] building;
    public GameObject terrainGen;
    public List<Vector2> points;
    public int closest;
    public GameObject pathing;

    void Town_Spawn()
    {
        // The region spans the town's diameter; with townsize 6 it is 12 by 12.
        regionSize.x = terrainGen.GetComponent<Mapgen>().townsize * 2;
        regionSize.y = terrainGen.GetComponent<Mapgen>().townsize * 2;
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

                // Relative to `closest` and scaled by 10, as in the building placement.
                Vector3 mypos = new Vector3(points[i].x - points[closest].x, 0, points[i].y - points[closest].y) * 10;
                if (i != closest) 
                {
                    GameObject build = Instantiate(building[1], transform.position, Quaternion.identity, gameObject.transform);
                    build.transform.localScale = new Vector3(displayRadius * 20, displayRadius * 20, displayRadius * 20);
                    build.transform.localPosition = (mypos);
                }
                else
                {
                    GameObject build = Instantiate(building[0], transform.position, Quaternion.identity, gameObject.transform);
                    build.transform.localScale = new Vector3(displayRadius * 10, displayRadius * 10, displayRadius * 10);
                    build.transform.localPosition = (mypos);
                }
                
                i++;
                
            }




        }
        path();

    }

    void path() 
    {
        // Pairs follow generation order, not nearness, so n points give n - 1 segments.
        for (int i = 0; i < points.Count - 1; ++i) 
        {
            // Ends snap to whole units while the loops step 0.1. Points at x 2.3 and 5.6 become 2
            // and 6, so about 40 pieces are laid along X.
            float pathX = Mathf.RoundToInt(points[i].x);
            float endX = Mathf.RoundToInt(points[i+1].x);
            float pathY = Mathf.RoundToInt(points[i].y);
            float endY = Mathf.RoundToInt(points[i + 1].y);
            // Y runs happen only inside an X branch. When both X values are equal, neither branch
            // runs and the pair gets no pieces.
            if (points[i].x - points[i + 1].x > 0)
            {
                
                while (pathX > endX)
                {
                    // Local height 10 before the ×10 scale puts pieces 100 units up, along the
                    // start point's row.
                    Vector3 mypoint = new Vector3(pathX - points[closest].x, 10, points[i].y - points[closest].y) * 10;
                    Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform).transform.localPosition = mypoint;

                    // Repeated float steps of 0.1 drift slightly, so the last piece can land just
                    // short of or past endX.
                    pathX-=0.1f;

                }
                // The corner uses the final stepped pathX, which can sit slightly off endX.
                Vector3 corner = new Vector3(pathX - points[closest].x, 10, points[i].y - points[closest].y) * 10;
                Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform).transform.localPosition = corner;

                // Compares the unrounded points but walks the rounded ends. Y values 5.2 and 5.4
                // both round to 5, so the loop below lays nothing.
                if (points[i].y - points[i + 1].y > 0)
                {
                    while (pathY > endY)
                    {
                        Vector3 mypoint = new Vector3(pathX - points[closest].x, 10, pathY - points[closest].y) * 10;
                        GameObject piece = Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform);

                        piece.transform.localPosition = mypoint;
                        // Y-run pieces are turned 90 degrees about world Y to lie along the run;
                        // X-run pieces keep the identity rotation.
                        piece.transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);

                        pathY -= 0.1f;

                    }
                }
                if (points[i].y - points[i + 1].y < 0)
                {
                    while (pathY < endY)
                    {
                        Vector3 mypoint = new Vector3(pathX - points[closest].x, 10, pathY - points[closest].y) * 10;
                        GameObject piece = Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform);

                        piece.transform.localPosition = mypoint;
                        piece.transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);

                        pathY += 0.1f;

                    }
                }

            }
            // Mirror of the branch above for an end point to the right of the start.
            if (points[i].x - points[i + 1].x < 0)
            {

                while (pathX < endX)
                {
                    Vector3 mypoint = new Vector3(pathX - points[closest].x, 10, points[i].y - points[closest].y) * 10;
                    Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform).transform.localPosition = mypoint;

                    pathX += 0.1f;

                }
                // Corner piece where the rightward X run stops, before any Y run.
                Vector3 corner = new Vector3(pathX - points[closest].x, 10, points[i].y - points[closest].y) * 10;
                Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform).transform.localPosition = corner;
                if (points[i].y - points[i + 1].y > 0)
                {
                    while (pathY > endY)
                    {
                        Vector3 mypoint = new Vector3(pathX - points[closest].x, 10, pathY - points[closest].y) * 10;
                        GameObject piece = Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform);


                        piece.transform.localPosition = mypoint;
                        piece.transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);

                        pathY -= 0.1f;

                    }
                }
                if (points[i].y - points[i + 1].y < 0)
                {
                    while (pathY < endY)
                    {
                        Vector3 mypoint = new Vector3(pathX - points[closest].x, 10, pathY - points[closest].y) * 10;
                        GameObject piece = Instantiate(pathing, transform.position, quaternion.identity, gameObject.transform);


                        piece.transform.localPosition = mypoint;
                        piece.transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);

                        pathY += 0.1f;

                    }
                }
            }

        }
    }

    // Start is called before the first frame update
    void Start()
    {
            // Invoke finds the method by name, so renaming `Town_Spawn` means changing this
            // string.
            Invoke("Town_Spawn", 0.06f);



    }
}
