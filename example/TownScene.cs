/*
 * Builds the Town scene in code and finds its objects by name in the engine's object list. Build
 * makes prefab templates under an inactive Prefabs object, then the generator, displays, town,
 * forest, camera and controls, wiring each script's fields. It runs inside the scene load after
 * the old objects are cleared, and OnValidate runs only after it returns, so every field set here
 * is in place by then.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Town" scene, built in code as the engine would load it from the scene file. Art is blank
/// placeholder objects; prefabs wait under an inactive object.
/// </summary>
public static class TownScene
{
    /// <summary>
    /// Objects are kept in creation order, so a shared name gives the earliest, and no match gives
    /// null.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    /// <summary>The copies of the prefab of this name that the scene holds.</summary>
    public static GameObject[] Copies(string name) => Engine.Objects.Where(o => o.name == name + "(Clone)").ToArray();

    /// <summary>
    /// Direct children only; grandchildren are not included.
    /// </summary>
    public static GameObject[] Under(GameObject parent) => Engine.Objects.Where(o => o.transform.parent == parent.transform).ToArray();

    public static void Build(Mapgen.Drawmode drawMode)
    {
        GameObject prefabs = new GameObject("Prefabs");
        // Objects under an inactive one are skipped by each frame and by FindObjectOfType, so the
        // templates' scripts never run, while copies placed outside this object do.
        prefabs.SetActive(false);
        GameObject hall = Prefab("Hall", prefabs);
        GameObject houseA = Prefab("House A", prefabs);
        GameObject houseB = Prefab("House B", prefabs);
        GameObject tree = Prefab("Tree", prefabs);
        tree.AddComponent<Snap>();
        GameObject path = Prefab("Path", prefabs);
        path.AddComponent<Snap>();
        GameObject townHall = Prefab("Town Hall", prefabs);
        townHall.AddComponent<TownSpawn>().buildings = new[] { hall };
        GameObject plot = Prefab("Plot", prefabs);
        BuildingSpwan plotSpawn = plot.AddComponent<BuildingSpwan>();
        plotSpawn.house = new[] { houseA, houseB };
        plotSpawn.assets = new[] { tree };
        plotSpawn.nohouse = 1;
        plotSpawn.spawnchance = 0.8f;

        GameObject mapGenerator = new GameObject("Map Generator");
        Mapgen mapgen = mapGenerator.AddComponent<Mapgen>();
        mapgen.drawMode = drawMode;
        mapgen.noiseScale = 50;
        mapgen.octaves = 4;
        mapgen.persistance = 0.5f;
        mapgen.lacunarity = 2;
        mapgen.Meshheight = 35;
        // With both tangents 1 the Hermite curve is a straight line: Evaluate(0.5) gives 0.5. It
        // holds at 0 below time 0 and at 1 above time 1.
        mapgen.MeshheightCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        mapgen.Lod = 1;
        mapgen.regions = new[]
        {
            Region("Water", 0.3f, 0.2f, 0.4f, 0.8f), Region("Sand", 0.4f, 0.85f, 0.8f, 0.5f),
            Region("Grass", 0.6f, 0.35f, 0.65f, 0.2f), Region("Forest", 0.75f, 0.15f, 0.4f, 0.15f),
            Region("Rock", 0.9f, 0.45f, 0.4f, 0.35f), Region("Snow", 1, 0.95f, 0.95f, 0.95f),
        };
        mapGenerator.AddComponent<SeedGen>();

        MeshRenderer mapPlane = Renderer(new GameObject("Map Plane"));
        GameObject terrain = new GameObject("Terrain");
        // The terrain, the forest above it and the camera share x 1200; the camera sits 1400
        // further along −z and 800 up from the terrain's origin.
        terrain.transform.localPosition = new Vector3(1200, 0, -1200);
        terrain.transform.localScale = Vector3.one * 10;
        MapDisplay display = new GameObject("Map Display").AddComponent<MapDisplay>();
        display.textureRenderer = mapPlane;
        display.MeshFilter = terrain.AddComponent<MeshFilter>();
        display.MeshRenderer = Renderer(terrain);
        // Adding a MeshCollider registers it for raycasts, but Raycast skips it until its
        // sharedMesh is set.
        display.meshCollider = terrain.AddComponent<MeshCollider>();

        GameObject town = new GameObject("Town");
        mapgen.getCoordinate = town.AddComponent<GetCoordinate>();
        GameObject townBuilder = new GameObject("Town Builder");
        townBuilder.transform.SetParent(town.transform, false);
        Test layout = townBuilder.AddComponent<Test>();
        layout.radius = 1;
        layout.rejectionSamples = 30;
        layout.displayRadius = 1;
        layout.building = new[] { townHall, plot };
        layout.terrainGen = mapGenerator;
        layout.pathing = path;

        GameObject forest = new GameObject("Forest");
        forest.transform.localPosition = new Vector3(1200, 600, -1200);
        TerrainScatter scatter = forest.AddComponent<TerrainScatter>();
        scatter.radius = 15;
        scatter.regionSize = new Vector2(200, 200);
        scatter.building = new[] { tree };

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.transform.localPosition = new Vector3(1200, 800, -2600);
        mainCamera.AddComponent<cammove>().Town = town;
        new GameObject("Chunks").AddComponent<Outeredge>().cam = mainCamera.transform;

        GameObject sun = new GameObject("Sun");
        sun.transform.eulerAngles = new Vector3(50, -30, 0);
        GameObject sunSlider = new GameObject("Sun Slider");
        sunmove sunTurn = sunSlider.AddComponent<sunmove>();
        // As a MonoBehaviour the slider is also visited each frame, though it defines no Start or
        // Update.
        sunTurn.ang = sunSlider.AddComponent<Slider>();
        sunTurn.light = sun;
        new GameObject("Regenerate").AddComponent<regen>();
        GameObject biomeMap = new GameObject("Biome Map");
        Biomes biomes = biomeMap.AddComponent<Biomes>();
        biomes.textureRender = Renderer(biomeMap);
        biomes.imgDim = new Vector2Int(100, 100);
        biomes.regionamount = 8;
    }

    static GameObject Prefab(string name, GameObject prefabs)
    {
        GameObject prefab = new GameObject(name);
        prefab.transform.SetParent(prefabs.transform, false);
        return prefab;
    }

    static MeshRenderer Renderer(GameObject gameObject)
    {
        MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
        // Each renderer gets its own Material, so a texture assigned to one shows on no other.
        renderer.sharedMaterial = new Material();
        return renderer;
    }

    /// <summary>
    /// Alpha is fixed at 1.
    /// </summary>
    static Terraintype Region(string name, float height, float r, float g, float b) =>
        new Terraintype { name = name, height = height, color = new Color(r, g, b, 1) };
}
