using UnityEngine;

public static class MeshGen
{
    public static MeshData GenMesh(float[,] heightMap,float heightmulti,AnimationCurve heightCurve,int Lod) 
    {
        int width= heightMap.GetLength(0);
        int height= heightMap.GetLength(1);
        // Offsets centre the mesh on the origin, so a width of 241 spans x from −120 to 120.
        float topLeftx =(width-1)*-0.5f;
        float topLefty =(height-1)*0.5f;
        // Lod 0 steps every vertex. Otherwise the step is 2 × Lod, so Lod 3 keeps every 6th
        // vertex.
        int meshSimpIn= (Lod == 0) ? 1 : Lod * 2;
        // Vertices per row. For example, 241 wide with step 4 gives 240 / 4 + 1 = 61. Width is
        // used for both axes, so the map must be square.
        int vertIc = (width - 1) / meshSimpIn+1;

        MeshData Mesh = new MeshData(vertIc,vertIc);
        int vertIc1=0;

        for (int y = 0; y < height; y+=meshSimpIn) 
        {
            for (int x = 0;x<width;x+=meshSimpIn) 
            {
                Mesh.vertices[vertIc1] = new Vector3(topLeftx + x, heightCurve.Evaluate(heightMap[x, y]) * heightmulti, topLefty - y);
                // UVs divide by the full width, so the last vertex reaches 240/241, not 1.
                Mesh.uvs[vertIc1] = new Vector2((float)x/(float)width, (float)y/(float)height);

                if (x < width - 1 && y < height - 1) 
                {
                    // Two triangles per quad, built from this vertex, its right neighbour and the
                    // two below it. Vertex order decides which side faces out.
                    Mesh.AddTriangle(vertIc1,vertIc1+vertIc+1,vertIc1+vertIc);
                    Mesh.AddTriangle(vertIc1 + vertIc + 1, vertIc1, vertIc1 + 1);
                }
                vertIc1++;
            }
        }
        return Mesh;
    }
}
public class MeshData
{
    public Vector3[] vertices;
    public int[] triangles;
    public Vector2[] uvs;

    int triangleIndex;

    public MeshData(int meshWidth, int meshHeight)
    {
        vertices = new Vector3[meshHeight * meshWidth];
        uvs = new Vector2[meshHeight * meshWidth];
        // Six indices per quad: two triangles of three.
        triangles = new int[(meshWidth - 1) * (meshHeight-1) * 6];
    }
        
    public void AddTriangle(int a,int b,int c)
    {
        triangles[triangleIndex] = a;
        triangles[triangleIndex+1] = b;
        triangles[triangleIndex+2] = c;
        // triangleIndex only moves forward, so each MeshData can be filled once.
        triangleIndex+=3;
    }

    public Mesh CreateMesh() 
    {
        Mesh Mesh = new Mesh 
        {
        vertices = vertices,
        triangles = triangles,
        uv = uvs,            
        };
        Mesh.RecalculateNormals();
        return Mesh;
    }
}
