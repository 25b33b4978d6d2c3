/*
 * A short delay after start, fills this object's spot with at most one object. A rolled chance
 * decides whether anything spawns at all. A single pick then chooses a house prefab, or a random
 * asset for picks past the house array. Houses are parented here and turned to a random multiple
 * of 90 degrees about Y.
 */
using UnityEngine;
using Unity.Mathematics;

public class BuildingSpwan : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject[] house;
    public GameObject[] assets;
    public int nohouse;
    [Range(0f,0.999f)]
    public float spawnchance;
    void Start()
    {
        // Invoke finds the method by name, so renaming `BuildingSpawn` means changing this string.
        Invoke("BuildingSpawn", 0.05f);
    }
    void BuildingSpawn()
    {
        if (UnityEngine.Random.Range(0f, 0.999f) < spawnchance)
        {
            // Picks in [house.Length, house.Length + nohouse) choose an asset instead. With 3
            // houses and nohouse 2, picks 3 and 4 (two chances in five) do.
            int i = UnityEngine.Random.Range(0, house.Length + nohouse);
            if (i >= house.Length)
            {
                Debug.Log("TREE");

                Instantiate(assets[UnityEngine.Random.Range(0, assets.Length)], transform.position, UnityEngine.Quaternion.identity, gameObject.transform);

                return;
            }
            GameObject house1 = Instantiate(house[i], transform.position, quaternion.identity, gameObject.transform);
            // The integer Range excludes 4, so the yaw is 90, 180 or 270 degrees; the X and Z tilt
            // are copied from this object.
            house1.transform.eulerAngles = new Vector3(transform.eulerAngles.x, UnityEngine.Random.Range(1, 4) * 90, transform.eulerAngles.z);

        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
