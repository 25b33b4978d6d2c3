/*
 * Keeps a grid of placeholder plane chunks around the camera. Each frame, `Update` stores the
 * camera's X and Z in the static `pos`. `updateChunk` then hides last frame's visible chunks and
 * walks every grid coordinate within `Chunkdist` of the camera's chunk. Known chunks recheck their
 * distance through `Updatechunk`; unknown ones are created and stored in `chunkDic`. Nothing here
 * removes chunks from the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class Outeredge : MonoBehaviour
{
    /// <summary>
    /// Static, so every chunk's `Updatechunk` compares against the same value.
    /// </summary>
    public static float DrawDistance = 3000;
    public Transform cam;
    public static Vector2 pos;
    public int chunksize;
    public int Chunkdist;
    Dictionary<Vector2, chunk> chunkDic= new Dictionary<Vector2, chunk>();
    // Chunks left visible by the last update; hidden first, so one that leaves the checked grid
    // does not stay shown.
    List<chunk> chunksVisible = new List<chunk>();
    void Start()
    {
        // 241 vertices span 240 units, so chunk coordinates advance in steps of 240.
        chunksize = Mapgen.ChunkSize-1;
        // Chunks checked on each side of the camera. For example, 3000 / 240 = 12.5 rounds to the
        // even 12, a 25 × 25 block.
        Chunkdist = Mathf.RoundToInt(DrawDistance/chunksize);
        
    }

    // Update is called once per frame
    void Update()
    {
       pos = new Vector2(cam.position.x, cam.position.z);
       updateChunk();
       
    }
    void updateChunk()
    {
        // The camera's chunk coordinate: at x = 370, 370 / 240 ≈ 1.54, which rounds to 2.
        int x = Mathf.RoundToInt(pos.x / chunksize);
        int y = Mathf.RoundToInt(pos.y/chunksize);
        foreach (chunk shown in chunksVisible)
        {
            shown.setvis(false);
        }
        chunksVisible.Clear();
        for (int yoff = -Chunkdist; yoff <= Chunkdist; yoff++) 
        {
            for (int xoff = -Chunkdist; xoff <= Chunkdist; xoff++) 
            {
                Vector2 viewedChunkCoord = new Vector2(x+xoff, y+yoff);
                if (chunkDic.ContainsKey(viewedChunkCoord))
                {
                    chunkDic[viewedChunkCoord].Updatechunk();
                    if (chunkDic[viewedChunkCoord].isvis())
                    {
                        chunksVisible.Add(chunkDic[viewedChunkCoord]);
                    }
                }
                else 
                {
                    // A new plane starts active, so it is listed as visible without a distance
                    // check.
                    chunkDic.Add(viewedChunkCoord, new chunk(viewedChunkCoord,chunksize));
                    chunksVisible.Add(chunkDic[viewedChunkCoord]);
                }
            }
        }
    
    }

    public class chunk 
    {
        Vector2 position;
        GameObject meshObject;
        Bounds bounds;
        public chunk(Vector2 coord, int size) 
        {
            // Grid coordinate (2, -1) with size 240 becomes world X 480 and Z -240.
            position = coord * size;
            // The bounds lie in the XY plane to match `pos`, which holds the camera's X and Z.
            bounds = new Bounds(position, Vector2.one * size);
            Vector3 posV = new Vector3(position.x, 0, position.y);
            meshObject = GameObject.CreatePrimitive(PrimitiveType.Plane);
            meshObject.transform.position = posV;
            // Unity's plane primitive is 10 units across, so dividing by 10 makes it `size` wide.
            meshObject.transform.localScale= Vector3.one * size/10;
        }

        public void Updatechunk()
        {
            // SqrDistance is zero inside the bounds, so the chunk under the camera stays visible.
            float distFromChunk = Mathf.Sqrt(bounds.SqrDistance(pos));
            bool vis= distFromChunk <= DrawDistance;
            setvis(vis);
        }
        public void setvis(bool vis) 
        {
            meshObject.SetActive(vis);        
        }
        public bool isvis()
        {
            return meshObject.activeSelf;
        }
    }
}
