using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine and its scene are one for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The "Town" scene as the example loads it, played for a while.</summary>
static class Played
{
    public static void Town(Mapgen.Drawmode drawMode, float seconds, Action change = null)
    {
        SceneManager.AddScene("Town", () =>
        {
            TownScene.Build(drawMode);
            change?.Invoke();
        });
        SceneManager.LoadScene("Town");
        Engine.Play(seconds);
    }

    public static Mapgen Mapgen => TownScene.Find("Map Generator").GetComponent<Mapgen>();

    /// <summary>The height map that the scene's Mapgen drew, made again from its seed and town cell.</summary>
    public static float[,] HeightMap() =>
        SimplexNoise.GenerateNoiseMap(Mapgen.ChunkSize, Mapgen.ChunkSize, Mapgen.seed, Mapgen.noiseScale, Mapgen.octaves,
            Mapgen.persistance, Mapgen.lacunarity, Mapgen.offset, Mapgen.townLocal, Mapgen.townsize, Mapgen.getCoordinate);

    public static void Near(Vector3 expected, Vector3 actual, double tolerance = 0.01)
    {
        Assert.True(Math.Abs(expected.x - actual.x) <= tolerance && Math.Abs(expected.y - actual.y) <= tolerance
            && Math.Abs(expected.z - actual.z) <= tolerance, $"expected {expected}, got {actual}");
    }
}
