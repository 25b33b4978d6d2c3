/*
 * Each test loads the Town scene through Played.Town with a draw mode and a play time, then reads
 * objects out of it by name through TownScene.Find and compares their transforms, textures and
 * components with values worked out from the scene itself. The tests cover the camera's orbit, the
 * sun slider, regenerating, the biome texture and how chunks are made and shown. Every test loads
 * the scene again, so Played.Mapgen and each lookup point at the freshly built objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
    [Fact]
    public void CameraOrbitsTheTownAtTwentyDegreesASecond()
    {
        // Half a second of play gives a turn that can be measured: at 20 degrees a second the
        // camera should have gone 10 degrees round.
        Played.Town(Mapgen.Drawmode.Noisemap, 0.5f);
        Vector3 town = TownScene.Find("Town").transform.position;
        // (1200, 800, -2600) is taken as the camera's place before play. Both points are measured
        // from the town, so the checks hold wherever the map put it.
        Vector3 start = new Vector3(1200, 800, -2600) - town, now = TownScene.Find("Main Camera").transform.position - town;

        // The height is compared in world space: a turn about the up axis leaves y at 800.
        Assert.Equal(800, now.y + town.y, 0.01);
        // The horizontal distance from the town must stay the same within 0.05, so the camera
        // circles the town rather than drifting.
        Assert.Equal(Math.Sqrt(start.x * start.x + start.z * start.z), Math.Sqrt(now.x * now.x + now.z * now.z), 0.05);
        // Seen from above, a turn about the world up axis goes clockwise.
        double turned = (Math.Atan2(start.z, start.x) - Math.Atan2(now.z, now.x)) * 180 / Math.PI;
        Assert.Equal(20 * 0.5, turned, 0.01);
    }

    [Fact]
    public void SunSliderAddsItsValueToTheSunsTurnAboutWorldX()
    {
        // One frame at 60 a second is enough to build the scene without much else moving.
        Played.Town(Mapgen.Drawmode.Noisemap, 1f / 60);
        sunmove slider = TownScene.Find("Sun Slider").GetComponent<sunmove>();
        Transform sun = TownScene.Find("Sun").transform;
        // The sun's up is kept from before the slider acts, as the base that the turn is measured
        // from.
        Vector3 up = sun.up;

        slider.ang.value = 15;
        // Two calls with a value of 15 must give 30 degrees, so each call adds its value rather
        // than setting an angle.
        slider.sun();
        slider.sun();

        // Turning about world x by 30 degrees takes the sun's up (ux, uy, uz) to (ux, uy cos 30 − uz sin 30, uy sin 30 + uz cos 30).
        float cos = Mathf.Cos(Mathf.PI / 6), sin = Mathf.Sin(Mathf.PI / 6);
        Played.Near(new Vector3(up.x, up.y * cos - up.z * sin, up.y * sin + up.z * cos), sun.up, 0.0001);
    }

    [Fact]
    public void RegenerateRebuildsTheSceneWithANewMap()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, 0.2f);
        // These are the objects from before the restart; none of them may remain, so the scene is
        // built anew rather than patched.
        GameObject[] before = Engine.Objects.ToArray();
        Mapgen old = Played.Mapgen;

        TownScene.Find("Regenerate").GetComponent<regen>().RestartGame();
        // A further 0.2 seconds of play lets the reload finish before anything is checked.
        Engine.Play(0.2f);

        Assert.Equal("Town", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Objects.Intersect(before));
        // The seed and the town cell are compared as one tuple, so a change in either one passes.
        Assert.NotEqual((old.seed, old.townLocal.x, old.townLocal.y), (Played.Mapgen.seed, Played.Mapgen.townLocal.x, Played.Mapgen.townLocal.y));
        Assert.Single(TownScene.Copies("Town Hall"));
        Assert.NotEmpty(TownScene.Copies("Plot"));
    }

    [Fact]
    public void BiomeMapColoursEachPixelAsItsNearestCentroid()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, 1f / 60);
        Biomes biomes = TownScene.Find("Biome Map").GetComponent<Biomes>();
        Texture2D texture = biomes.textureRender.sharedMaterial.mainTexture;
        Vector2Int[] centroids = biomes.centroids;

        // The biome texture is taken to be 100 pixels square, with the centroids in its pixel
        // coordinates.
        Assert.Equal((100, 100), (texture.width, texture.height));
        for (int y = 0; y < 100; y++)
        {
            for (int x = 0; x < 100; x++)
            {
                // The nearest centroid is found by brute force, and a tie goes to the earlier
                // centroid because OrderBy is stable. Each pixel must match the pixel at that
                // centroid, so every cell is one colour.
                Vector2Int nearest = centroids.OrderBy(c => Vector2.Distance(new Vector2(x, y), c)).First();
                Assert.Equal(texture.GetPixel(nearest.x, nearest.y), texture.GetPixel(x, y));
            }
        }
        // centiget must return the index of the centroid farthest from (50, 50); IndexOf takes the
        // first on a tie.
        float[] fromMiddle = centroids.Select(c => Vector2.Distance(c, new Vector2(50, 50))).ToArray();
        Assert.Equal(Array.IndexOf(fromMiddle, fromMiddle.Max()), biomes.centiget());
    }

    [Fact]
    public void ChunksAppearRoundTheCameraAndShowWithinTheDrawDistance()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, 1f / 60);
        Transform cam = TownScene.Find("Main Camera").transform;
        // These are the camera's chunk coordinates at 240 units a chunk, rounded; a camera at x =
        // 1200 gives 5.
        int x = Mathf.RoundToInt(cam.position.x / 240), z = Mathf.RoundToInt(cam.position.z / 240);
        GameObject[] chunks = Engine.Objects.Where(o => o.name == "Plane").ToArray();

        // Chunkdist is 3000 / 240 = 12.5, rounded to 12: a 25 × 25 block, each 240 across at its own place.
        Assert.Equal(25 * 25, chunks.Length);
        // A chunk at (x − 12, z + 12) shows that the block reaches 12 chunks out from the camera's
        // chunk.
        Assert.Contains(chunks, c => c.transform.position.x == (x - 12) * 240 && c.transform.position.z == (z + 12) * 240);
        Assert.All(chunks, c => Played.Near(Vector3.one * 24, c.transform.localScale));

        // Whether a chunk is shown is checked only after a further frame has run.
        Engine.Frame(1f / 60);
        foreach (GameObject chunk in chunks)
        {
            // This is the distance from the camera to the nearest edge of the chunk's 240-wide
            // square along x, and 0 when the camera is inside it. A chunk centre 600 away gives
            // 480.
            float dx = Math.Max(Math.Abs(chunk.transform.position.x - cam.position.x) - 120, 0);
            float dz = Math.Max(Math.Abs(chunk.transform.position.z - cam.position.z) - 120, 0);
            Assert.Equal(dx * dx + dz * dz <= 3000 * 3000, chunk.activeSelf);
        }
        // At least one chunk must be hidden, so the check above is not passed just because every
        // chunk is shown.
        Assert.Contains(chunks, c => !c.activeSelf);

        // 48000 / 240 = 200, so the camera moves to chunk (200, 200), far outside the first block.
        cam.position = new Vector3(48000, 800, 48000);
        Engine.Frame(1f / 60);
        Assert.Contains(Engine.Objects, o => o.name == "Plane" && o.transform.position.x == 200 * 240 && o.transform.position.z == 200 * 240);
        // The chunks round the old place have left the checked grid, and none stays shown.
        Assert.All(chunks, c => Assert.False(c.activeSelf));
    }
}
