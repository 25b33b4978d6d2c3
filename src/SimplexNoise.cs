/*
 * Builds a normalized height map from layered Perlin noise, then levels a round town site. Octave
 * offsets come from a seeded System.Random, so the same seed and settings give the same map. Each
 * cell sums `octaves` Perlin samples, each at a higher frequency (`lacunarity`) and a lower weight
 * (`persistance`). The sums are then rescaled between the lowest and highest values seen. A second
 * pass adjusts cells inside the town radius and averages them into `townheight`. A third pass sets
 * the town disc to that height, blends the surrounding rings toward it, and the town's world
 * position goes to `getCoordinate`.
 */
using Unity.Mathematics;
using UnityEngine;

public static class SimplexNoise
{
    static float average(float[] a, int n)
    {
        float sum = 0;
        for (int i = 0; i < n; i++)
        {
            sum = sum + a[i];
        }
        return sum / n;
    }
    public static float[,] GenerateNoiseMap(int mapWidth, int mapHeight, int seed, float scale, int octaves, float persistance, float lacunarity, Vector2 offset, Vector2Int townlocal, float ts, GetCoordinate getCoordinate)
    {

        float[,] noiseMap = new float[mapWidth, mapHeight];

        // With ts 6: 6 * 6 / 6 = 6. The town tests below compare squared distance with 6 × 6 = 36,
        // a radius of 6 cells.
        ts = ts * ts / 6;
        
        System.Random prng = new System.Random(seed);
        Vector2[] octaveOffsets = new Vector2[octaves];
        for (int i = 0; i < octaves; i++)
        {
            // Large per-octave offsets make each octave sample a different area of the noise.
            float offsetX = prng.Next(-100000, 100000) + offset.x;
            float offsetY = prng.Next(-100000, 100000) + offset.y;
            octaveOffsets[i] = new Vector2(offsetX, offsetY);
        }
        // A zero scale would divide by zero in the sample coordinates below.
        if (scale <= 0f)
        {
            scale = 0.0001f;
        }

        float maxNoiseHeight = float.MinValue;
        float minNoiseHeight = float.MaxValue;


        float halfwidth = mapWidth/2f;
        float halfheight = mapHeight/2f;



        for (int y = 0; y < mapHeight; y++)
        {
            for (int x = 0; x < mapWidth; x++)
            {
                float amplitude = 1;
                float frequency = 1;
                
                

                float noiseHeight = 0;

                for (int i = 0; i < octaves; i++)
                {
                    // Subtracting half the size makes scale zoom about the map centre rather than
                    // its corner.
                    float sampleX = (x - halfwidth) / scale * frequency + octaveOffsets[i].x;
                    float sampleY = (y - halfheight) / scale * frequency + octaveOffsets[i].y;

                    // Shifts PerlinNoise from about [0, 1] to [-1, 1], so an octave can lower the
                    // height as well as raise it.
                    float perlinValue = Mathf.PerlinNoise(sampleX, sampleY)*2f-1f;
                    noiseHeight += perlinValue * amplitude;
                    amplitude *= persistance;
                    frequency *= lacunarity;


                }

                if (noiseHeight > maxNoiseHeight)
                {
                    maxNoiseHeight = noiseHeight;
                }
                else if (noiseHeight < minNoiseHeight)
                {
                    minNoiseHeight = noiseHeight;

                }
                noiseMap[x, y] = noiseHeight;
            }
        }
        float townheight=0;
        int citysize = 0;
        for (int y = 0; y < mapHeight; y++)
        {
            for (int x = 0; x < mapWidth; x++)
            {
           
                // InverseLerp maps the minimum to 0 and the maximum to 1.
                noiseMap[x, y] = Mathf.InverseLerp(minNoiseHeight, maxNoiseHeight, noiseMap[x, y]);
                
                if ((x - townlocal.x) * (x - townlocal.x) + (y - townlocal.y) * (y - townlocal.y) < ts * ts)
                {

                    // Cells at or below 0.39 become 0.38; higher ones rise by 1%, so 0.5 becomes
                    // 0.505.
                    if (noiseMap[x, y] <= 0.39)
                    {
                        noiseMap[x, y] = 0.38f;
                    }
                    else
                    {
                        noiseMap[x, y] += noiseMap[x, y] * 0.01f;
                    }
                    townheight += noiseMap[x, y];
                    citysize++;

                }


            }
        }
        
        townheight = townheight/citysize;
        // Each cell is 10 world units, height is scaled by 350, and map y becomes negative Z. Town
        // (120, 118) at height 0.4 gives (1200, 140, -1180).
        getCoordinate.Coordinate= new Vector3(townlocal.x * 10, townheight * 350f, -townlocal.y * 10);

        for (int y = 0; y < mapHeight; y++)
        {
            for(int x = 0; x < mapWidth; x++)
            {
                if ((x - townlocal.x) * (x - townlocal.x)  + (y-townlocal.y) * (y - townlocal.y) < ts * ts)
                {
                    noiseMap[x,y] = townheight;
                }
                else 
                {
                    // For i = 0.5, 1.5, up to 24.5, the test is distance² < ts² × i. The first
                    // ring that matches weights the town height by (25 - i) / 25. With ts 6, a
                    // cell at distance 8 (64) fails 18 and 54 but passes 90 at i = 2.5, giving 0.9
                    // × townheight plus 0.1 × its own height. Cells farther than about 29.7 keep
                    // their noise height.
                    for (float i = 0.5f; i < 25f; i++) 
                    { 
                        if((x - townlocal.x) * (x - townlocal.x) + (y - townlocal.y) * (y - townlocal.y) < ts * i *ts)  
                        {
                            noiseMap[x, y] = (townheight * (25-i) + noiseMap[x,y] * i)/25;
                            break;
                        }
                    }
                }
            }
        }
        return noiseMap;
    }
}
