/*
 * Generates one square terrain chunk and draws it. `Start` picks a random seed and a town spot
 * near the middle. `GenerateMap` gets a normalized height map from
 * `SimplexNoise.GenerateNoiseMap`, which also flattens the town area and moves `getCoordinate`. It
 * colors each cell by the first `regions` entry whose height the cell doesn't exceed, and passes
 * the result to the scene's `MapDisplay` in the form chosen by `drawMode`. `OnValidate` keeps
 * `lacunarity` at least 1 and `octaves` non-negative when edited in the inspector.
 */
using Unity.Mathematics;
using UnityEngine;

[System.Serializable]
public struct Terraintype 
{
    public string name;
    public float height;
    public Color color;
}


public class Mapgen : MonoBehaviour
{
    /// <summary>
    /// 241 cells give 240 quads, which divides evenly by every step MeshGen can use (1, 2, 4, 6, 8,
    /// 10).
    /// </summary>
    public static int ChunkSize=241;

    public enum Drawmode 
    {
        Noisemap,Colormap,MeshMap
    };

    public Drawmode drawMode;

    public float noiseScale;
    public float Meshheight;
    public AnimationCurve MeshheightCurve;
    [Range(0, 5)]
    public int Lod;

    public int octaves;
    [Range(0,1)]
    public float persistance;
    public float lacunarity;

    public Vector2Int townLocal;

    public int seed;
    public Vector2 offset;

    public bool autoUpdate;
    public float townsize;

    /// <summary>
    /// Must be ordered by ascending height, since the first entry that matches wins.
    /// </summary>
    public Terraintype[] regions;

    public float townnoise;

    public GetCoordinate getCoordinate;

    public void Start()
    {
        seed = UnityEngine.Random.Range(0, 42069);
        // Equal bounds make this 6.
        townsize = UnityEngine.Random.Range(6f, 6f);
        // ChunkSize / 15 is 16 in integer math. With 241, the centre is 120, so x lands in [104,
        // 136), the upper bound excluded.
        townLocal.x = UnityEngine.Random.Range(ChunkSize / 2 - ChunkSize / 15, ChunkSize / 2 + ChunkSize / 15);
        townLocal.y = UnityEngine.Random.Range(ChunkSize / 2 - ChunkSize / 15, ChunkSize / 2 + ChunkSize / 15);
        GenerateMap();
    }

    public void GenerateMap()
    {
        float[,] noiseMap = SimplexNoise.GenerateNoiseMap(ChunkSize, ChunkSize, seed, noiseScale, octaves, persistance, lacunarity, offset,townLocal,townsize, getCoordinate);
        // Read after the town was flattened, so this is the town's averaged height.
        townnoise = noiseMap[townLocal.x, townLocal.y];
        Color[] colorMap = new Color[ChunkSize * ChunkSize];
        for (int y = 0; y < ChunkSize; y++)
        {
            for (int x = 0; x < ChunkSize; x++)
            {
                float currentheight = noiseMap[x, y];
                for (int i =0; i <regions.Length; i++) 
                {
                    // A cell higher than every region keeps the default Color, all zeros.
                    if (currentheight <= regions[i].height)
                    {
                        colorMap[y * ChunkSize + x] = regions[i].color;
                        break;
                    }
                
                }
            }
        }
        // Searches the scene on each call, so a MapDisplay must exist when generation runs.
        MapDisplay display = FindObjectOfType<MapDisplay>();
        switch (drawMode) 
        {
            case Drawmode.Noisemap:
                display.DrawTexture(TxtGen.texturefromheight(noiseMap));
                break;
            case Drawmode.Colormap:
                display.DrawTexture(TxtGen.texturefrommap(colorMap, ChunkSize, ChunkSize));
                break;
            case Drawmode.MeshMap:
                Debug.Log(ChunkSize);
                Debug.Log(noiseMap.GetLength(0));
                Debug.Log(noiseMap.GetLength(1));
                display.DrawMesh(MeshGen.GenMesh(noiseMap, Meshheight, MeshheightCurve,Lod), TxtGen.texturefrommap(colorMap, ChunkSize, ChunkSize));
                break;
        }
         
    }

    void OnValidate() 
    {
        if (lacunarity < 1)
        {
            lacunarity = 1;
        }
        if (octaves < 0) 
        {
            octaves = 0;
        }
        
    }

}
