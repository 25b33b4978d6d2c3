/*
 * Colors a texture as a Voronoi diagram. `texture` scatters `regionamount` random centroids, each
 * with a random opaque color, and paints every pixel with the color of its nearest centroid, found
 * by `GetCentroidIndex`; `GetImageFromColorArray` then packs the pixels into a texture. `Start`
 * runs this once and puts the result on the renderer's shared material. `centiget` reads the
 * `centroids` field that `texture` fills, so it depends on `texture` having run first.
 */
using UnityEngine;

public class Biomes : MonoBehaviour
{
    public Renderer textureRender;
    public Vector2Int imgDim;
    public int regionamount;
    public Vector2Int[] centroids;
    public float centercent;
    Texture2D texture() 
    {
        // The field is replaced on each call, so `centiget` always sees the latest set.
        centroids = new Vector2Int[regionamount];
        Color[] regColor = new Color[regionamount];

        for (int i= 0; i < regionamount; i++)
        {
            centroids[i] = new Vector2Int(UnityEngine.Random.Range(0, imgDim.x), UnityEngine.Random.Range(0, imgDim.y));
            // Alpha is fixed at 1, so every region is opaque.
            regColor[i] = new Vector4(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
        }

        Color[] pixelColors = new Color[imgDim.x * imgDim.y];

        for (int x = 0; x < imgDim.x; x++)
        {
            for (int y = 0; y < imgDim.y; y++)
            {
                // Row-major index, as SetPixels expects. With width 100, pixel (3, 2) goes to 2 *
                // 100 + 3 = 203.
                int index = y * imgDim.x + x;
                pixelColors[index] = regColor[GetCentroidIndex(new Vector2Int(x, y), centroids)];
            }
        }

        return GetImageFromColorArray(pixelColors);
    }

    int GetCentroidIndex(Vector2Int pixPos, Vector2Int[] centroids)
    {
        float smallestDist = float.MaxValue;
        // The strict less-than below keeps the lower index when two centroids are equally near.
        int index = 0;

        for (int i=0; i < centroids.Length; i++)
        {
            if (Vector2.Distance(pixPos, centroids[i]) < smallestDist)
            {
                smallestDist = Vector2.Distance(pixPos, centroids[i]);
                index = i;
            }
        }
        return index;
    }

    Texture2D GetImageFromColorArray(Color[] pixelColors)
    { 
        Texture2D texture2D = new Texture2D(imgDim.x, imgDim.y);
        // Point filtering keeps region borders sharp instead of blending neighbouring colors.
        texture2D.filterMode = FilterMode.Point;
        texture2D.SetPixels(pixelColors);
        texture2D.Apply();

        return texture2D;
    }

    public float centiget() 
    {
        // Returns, as a float, the index of the centroid farthest from (50, 50). For centroids
        // (50, 50) and (53, 54) the distances are 0 and 5, so 1 is returned. If every centroid
        // sits at (50, 50), the result stays 0.
        float farthestIndex = 0;
        float dist = 0;
        for (int i = 0; i < centroids.Length; i++) 
        {
            float distX = (centroids[i].x - 50f) * (centroids[i].x - 50f);
            float distY = (centroids[i].y - 50f) * (centroids[i].y - 50f);
            float centroidDist = Mathf.Sqrt(distX + distY);
            if (dist < centroidDist)
            {
                dist = centroidDist;
                farthestIndex = i;
            }
        
        }
        return farthestIndex;
    }
    

    // Start is called before the first frame update
    void Start()
    {
        // Setting sharedMaterial changes the material that every renderer using it shares.
        textureRender.sharedMaterial.mainTexture = texture();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
