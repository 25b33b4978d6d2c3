/*
 * Produces points at least `R` apart inside the rectangle from the origin to `sampleRegionSize`.
 * Starting from the centre, it repeatedly picks a random active point and tries up to
 * `numSamplesBeforeRejection` candidates in the ring between R and 2R around it. The first
 * candidate `IsValid` accepts becomes both a result and a new active point. An active point with
 * no accepted candidate is dropped, and the loop ends when none remain. A background grid lets
 * `IsValid` check only nearby points.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PoissonDiscSampling
{ 
    public static List<Vector2> GeneratePoints(float R, Vector2 sampleRegionSize, int numSamplesBeforeRejection = 30)
    {
        // A cell R/√2 wide has a diagonal of R, so each cell can hold at most one point.
        float CellSize = R / Mathf.Sqrt(2);
        // With R = 2 and a 10 by 10 region, cells are about 1.414 wide; 10 / 1.414 ≈ 7.07 rounds
        // up to 8 × 8 cells.
        int[,] grid = new int[Mathf.CeilToInt(sampleRegionSize.x/CellSize),Mathf.CeilToInt(sampleRegionSize.y / CellSize)];
        List<Vector2> points = new List<Vector2>();
        List<Vector2> SpawnPoints = new List<Vector2>();

        // The centre only seeds the search; it is not added to the results.
        SpawnPoints.Add(sampleRegionSize / 2);
        while (SpawnPoints.Count > 0) 
        {
            int SpawnIndex = UnityEngine.Random.Range(0, SpawnPoints.Count);
            Vector2 SpawnCenter = SpawnPoints[SpawnIndex];
            bool CandidateAccepted = false;
            for (int i = 0; i < numSamplesBeforeRejection; i++) 
            {
                float Angle=Random.value *Mathf.PI *2;
                Vector2 dir=new Vector2(Mathf.Sin(Angle),Mathf.Cos(Angle));
                Vector2 candidate = SpawnCenter + dir * Random.Range(R, 2 * R);
                if (IsValid(candidate, sampleRegionSize, CellSize,R, points, grid))
                {
                    points.Add(candidate);
                    SpawnPoints.Add(candidate);
                    // Cells store index + 1 so that 0 means empty; the first point is stored as 1.
                    grid[(int)(candidate.x/CellSize),(int)(candidate.y/CellSize)]=points.Count;
                    CandidateAccepted = true;
                    break;
                }
            }
            if (!CandidateAccepted)
            {
                SpawnPoints.RemoveAt(SpawnIndex);
            }
        }
        return points;
    }
    static bool IsValid(Vector2 candidate,Vector2 sampleRegionSize, float cellSize, float R, List<Vector2> points, int[,] grid) 
    {
        if (candidate.x >= 0 && candidate.x < sampleRegionSize.x && candidate.y >= 0 && candidate.y < sampleRegionSize.y)
        {
            int cellX = (int)(candidate.x / cellSize);
            int cellY = (int)(candidate.y / cellSize);
            // Two cells on each side span 2 × R/√2 ≈ 1.41 R, which is more than R, so any point
            // that is too close lies within this 5 × 5 block.
            int StartX = Mathf.Max(0, cellX - 2);
            int EndX = Mathf.Min(cellX + 2, grid.GetLength(0) - 1);
            int StartY = Mathf.Max(0, cellY - 2);
            int EndY = Mathf.Min(cellY + 2, grid.GetLength(1) - 1);

            for (int x = StartX; x <= EndX; x++)
            {
                for (int y = StartY; y <= EndY; y++)
                {
                    int pointIndex = grid[x, y] - 1;
                    if(pointIndex != -1)
                    {
                        float sqrDst = (candidate - points[pointIndex]).sqrMagnitude;
                        // Squared distances avoid a square root; a distance of exactly R is
                        // allowed.
                        if (sqrDst < R*R)
                        {
                            return false;
                        }
                    }
                    
                }
            }
            return true;
        }
        return false;

    }

    
}
