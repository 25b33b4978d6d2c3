// The start. It does the engine's part: loads the "Town" scene, plays it at 60 frames a second,
// moves the sun slider, presses Regenerate, and prints what each part produced.
// dotnet run --project example [Noisemap|Colormap|MeshMap]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the Town scene without a window and prints what its scripts built, twice: once after
// loading, and again after the sun slider is set and Regenerate is pressed. Report finds
// everything by the names TownScene.Build gives, so a renamed object makes Find return null and
// the report throw. An argument that names no draw mode makes Enum.Parse throw.
Mapgen.Drawmode drawMode = args.Length > 0 ? Enum.Parse<Mapgen.Drawmode>(args[0]) : Mapgen.Drawmode.MeshMap;
SceneManager.AddScene("Town", () => TownScene.Build(drawMode));
SceneManager.LoadScene("Town");
// LoadScene only set a pending name. The first of these 120 frames builds the scene, then calls
// Start and Update on each active script.
Engine.Play(2);
Report();

GameObject sun = TownScene.Find("Sun");
Console.WriteLine($"Sun before the slider: {sun.transform.eulerAngles}");
sunmove slider = TownScene.Find("Sun Slider").GetComponent<sunmove>();
slider.ang.value = 15;
// Setting the slider's value triggers nothing here, so its handler is called directly.
slider.sun();
Console.WriteLine($"Sun after the slider at 15: {sun.transform.eulerAngles}");

Console.WriteLine("Regenerate pressed");
TownScene.Find("Regenerate").GetComponent<regen>().RestartGame();
Engine.Play(2);
Report();

void Report()
{
    Mapgen mapgen = TownScene.Find("Map Generator").GetComponent<Mapgen>();
    Console.WriteLine($"Seed {mapgen.seed}, town cell {mapgen.townLocal}, townsize {mapgen.townsize}, town height {mapgen.townnoise:F3}");
    Console.WriteLine($"Checked: lacunarity {mapgen.lacunarity}, octaves {mapgen.octaves}");
    if (drawMode == Mapgen.Drawmode.MeshMap)
    {
        GameObject terrain = TownScene.Find("Terrain");
        Mesh mesh = terrain.GetComponent<MeshFilter>().sharedMesh;
        Texture2D texture = terrain.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
        // Min and Max throw if the mesh has no vertices; three indices make one triangle.
        Console.WriteLine($"Drawn: terrain mesh of {mesh.vertices.Length} vertices and {mesh.triangles.Length / 3} triangles, heights {mesh.vertices.Min(v => v.y):F1} to {mesh.vertices.Max(v => v.y):F1}; collider mesh of {terrain.GetComponent<MeshCollider>().sharedMesh.vertices.Length} vertices; texture {texture.width} x {texture.height}");
    }
    else
    {
        GameObject plane = TownScene.Find("Map Plane");
        Texture2D texture = plane.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
        Console.WriteLine($"Drawn: {drawMode} texture {texture.width} x {texture.height} with {Colours(texture).Length} colours on the Map Plane, scaled {plane.transform.localScale}");
    }
    GameObject town = TownScene.Find("Town");
    Console.WriteLine($"Town at {town.transform.position}");
    Test layout = TownScene.Find("Town Builder").GetComponent<Test>();
    Console.WriteLine($"Town layout: {layout.points.Count} points, the hall at point {layout.closest}");
    Console.WriteLine("Copies: " + string.Join(", ", new[] { "Town Hall", "Hall", "Plot", "House A", "House B", "Tree", "Path" }.Select(n => $"{n} {TownScene.Copies(n).Length}")));
    // With no Path copies, Min below throws and the report stops.
    float[] pathHeights = TownScene.Copies("Path").Select(o => o.transform.position.y).ToArray();
    Console.WriteLine($"Path pieces from height {pathHeights.Min():F1} to {pathHeights.Max():F1}; the town at {town.transform.position.y:F1}");
    Console.WriteLine($"Forest: {TownScene.Under(TownScene.Find("Forest")).Length} trees");
    Vector3 fromTown = TownScene.Find("Main Camera").transform.position - town.transform.position;
    // Atan2(z, x) is the bearing in the ground plane from +x toward +z: a camera 1400 along −z
    // from the town prints −90.0 degrees, 1400.0 from it.
    Console.WriteLine($"Camera at {MathF.Atan2(fromTown.z, fromTown.x) * 180 / MathF.PI:F1} degrees round the town, {MathF.Sqrt(fromTown.x * fromTown.x + fromTown.z * fromTown.z):F1} from it, height {fromTown.y:F1} above it");
    GameObject[] chunks = Engine.Objects.Where(o => o.name == "Plane").ToArray();
    Console.WriteLine($"Chunks: {chunks.Length}, shown {chunks.Count(c => c.activeSelf)}");
    Biomes biomes = TownScene.Find("Biome Map").GetComponent<Biomes>();
    Texture2D biomeTexture = biomes.textureRender.sharedMaterial.mainTexture;
    Color[] biomeColours = Colours(biomeTexture);
    Console.WriteLine($"Biome map {biomeTexture.width} x {biomeTexture.height}, {biomeColours.Length} colours: {string.Join(" ", biomeColours)}");
    // The cast truncates centiget's result before it indexes centroids.
    Console.WriteLine($"Farthest centroid from (50, 50): {biomes.centiget()}, at {biomes.centroids[(int)biomes.centiget()]}");
}

// Pixel i is read at x = i % width, y = i / width, so a 2 × 2 texture visits (0,0), (1,0), (0,1),
// (1,1); Distinct keeps one of each exact colour.
Color[] Colours(Texture2D texture) =>
    Enumerable.Range(0, texture.width * texture.height).Select(i => texture.GetPixel(i % texture.width, i / texture.width)).Distinct().ToArray();
