/*
 * Each test draws the Town scene in one of Mapgen's draw modes for a single frame. It then
 * compares the terrain mesh or the map plane's texture with Played.HeightMap, a noise map made
 * again from the scene's Mapgen settings. Other tests check how the inspector keeps values in
 * range and how the town cell is flattened and the town placed on it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TerrainTests
{
    /// <summary>
    /// This is the number of cells on each side of the height map and of the textures; 241 cells
    /// give 240 squares.
    /// </summary>
    const int Size = 241;
    const float Frame = 1f / 60;

    [Fact]
    public void MeshMapPutsTheHeightMapMeshOnTheTerrain()
    {
        Played.Town(Mapgen.Drawmode.MeshMap, Frame);
        GameObject terrain = TownScene.Find("Terrain");
        Mesh mesh = terrain.GetComponent<MeshFilter>().sharedMesh;
        Mesh colliderMesh = terrain.GetComponent<MeshCollider>().sharedMesh;
        float[,] heights = Played.HeightMap();

        // Lod 1 keeps every second cell: 121 × 121 vertices, two triangles a square.
        Assert.Equal(121 * 121, mesh.vertices.Length);
        Assert.Equal(120 * 120 * 6, mesh.triangles.Length);
        // The test samples every 97th vertex. For i = 194 it gets x = 73 · 2 = 146 and y = 1 · 2 =
        // 2, so it expects (26, h · 35, 118): x is centred on 0, rows run down z, and heights are
        // scaled by 35.
        for (int i = 0; i < mesh.vertices.Length; i += 97)
        {
            int x = i % 121 * 2, y = i / 121 * 2;
            Played.Near(new Vector3(x - 120, heights[x, y] * 35, 120 - y), mesh.vertices[i], 0.001);
        }
        // Every normal must point upward, so the triangles face up.
        Assert.All(mesh.normals, n => Assert.True(n.y > 0));
        // The collider gets its own mesh object, but one with the same vertices.
        Assert.NotSame(mesh, colliderMesh);
        Assert.Equal(mesh.vertices, colliderMesh.vertices);
        Texture2D texture = terrain.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
        Assert.Equal((Size, Size), (texture.width, texture.height));

        // The seed alone makes the map: the same seed draws it again, another draws another.
        Mapgen mapgen = Played.Mapgen;
        // Building again with the same seed must give the same vertices, and the next seed must
        // give different ones.
        mapgen.GenerateMap();
        Assert.Equal(mesh.vertices, terrain.GetComponent<MeshFilter>().sharedMesh.vertices);
        mapgen.seed++;
        mapgen.GenerateMap();
        Assert.NotEqual(mesh.vertices, terrain.GetComponent<MeshFilter>().sharedMesh.vertices);
    }

    [Fact]
    public void NoisemapDrawsTheHeightsInGreyOnTheMapPlane()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, Frame);
        GameObject plane = TownScene.Find("Map Plane");
        Texture2D texture = plane.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
        float[,] heights = Played.HeightMap();

        Assert.Equal((Size, Size), (texture.width, texture.height));
        Played.Near(new Vector3(Size, 1, Size), plane.transform.localScale);
        for (int y = 0; y < Size; y++)
        {
            for (int x = 0; x < Size; x++)
            {
                // Heights are clamped to 0–1 before being used as grey, and alpha is always 1.
                float grey = Mathf.Clamp01(heights[x, y]);
                Assert.Equal(new Color(grey, grey, grey, 1), texture.GetPixel(x, y));
            }
        }
    }

    [Fact]
    public void ColormapGivesEachCellTheFirstRegionAtOrAboveIt()
    {
        Played.Town(Mapgen.Drawmode.Colormap, Frame);
        Texture2D texture = TownScene.Find("Map Plane").GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
        Terraintype[] regions = Played.Mapgen.regions;
        float[,] heights = Played.HeightMap();

        for (int y = 0; y < Size; y++)
        {
            for (int x = 0; x < Size; x++)
            {
                // Above the last region a cell keeps the clear colour.
                Color expected = regions.FirstOrDefault(r => heights[x, y] <= r.height).color;
                Assert.Equal(expected, texture.GetPixel(x, y));
            }
        }
    }

    [Fact]
    public void InspectorChecksKeepLacunarityAndOctavesInRange()
    {
        // The change runs after TownScene.Build and before play, so the bad values are already in
        // place when the scene first runs.
        Played.Town(Mapgen.Drawmode.Noisemap, Frame, () =>
        {
            Mapgen mapgen = Played.Mapgen;
            mapgen.lacunarity = 0.5f;
            mapgen.octaves = -3;
        });

        // A lacunarity below 1 is raised to 1, and negative octaves are raised to 0.
        Assert.Equal(1, Played.Mapgen.lacunarity);
        Assert.Equal(0, Played.Mapgen.octaves);
    }

    [Fact]
    public void TownStandsOnTheFlattenedTownCell()
    {
        Played.Town(Mapgen.Drawmode.MeshMap, Frame);
        Mapgen mapgen = Played.Mapgen;
        Vector2Int cell = mapgen.townLocal;
        float[,] heights = Played.HeightMap();

        // The town stands 10 units per cell in x, −10 per cell in z and 350 times townnoise high.
        Played.Near(new Vector3(10 * cell.x, 350 * mapgen.townnoise, -10 * cell.y), TownScene.Find("Town").transform.position);
        for (int y = 0; y < Size; y++)
        {
            for (int x = 0; x < Size; x++)
            {
                // Cells whose squared distance is below 36 lie within 6 of the town cell: an
                // offset of (3, 4) gives 25 and is in, while (6, 0) gives 36 and is out.
                if ((x - cell.x) * (x - cell.x) + (y - cell.y) * (y - cell.y) < 36)
                {
                    Assert.Equal(mapgen.townnoise, heights[x, y]);
                }
            }
        }
    }
}
