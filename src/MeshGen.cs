/*
 * Turns a height map into a grid mesh centred on the origin. `GenMesh` steps through the map every
 * `meshSimplificationIncrement` cells. For each step it writes a vertex and a UV, plus two
 * triangles per quad, into a `MeshData`. `CreateMesh` then packs those arrays into a Unity Mesh
 * and recalculates normals.
 */
using UnityEngine;

public static class MeshGen
{
    public static MeshData GenMesh(float[,] heightMap,float heightmulti,AnimationCurve heightCurve,int Lod) 
    {
        int width= heightMap.GetLength(0);
        int height= heightMap.GetLength(1);
        // Centres the grid: with width 241, x runs from -120 to 120.
        float topLeftx =(width-1)*-0.5f;
        float topLefty =(height-1)*0.5f;
        // LOD 0 keeps every cell; otherwise the step is 2, 4, up to 10. With width 241 and LOD 2,
        // the step is 4, giving 240 / 4 + 1 = 61 vertices per line.
        int meshSimplificationIncrement= (Lod == 0) ? 1 : Lod * 2;
        int verticesPerLine = (width - 1) / meshSimplificationIncrement+1;

        // Both dimensions use verticesPerLine, so the arrays assume a square map.
        MeshData meshData = new MeshData(verticesPerLine,verticesPerLine);
        int vertexIndex=0;

        for (int y = 0; y < height; y+=meshSimplificationIncrement) 
        {
            for (int x = 0;x<width;x+=meshSimplificationIncrement) 
            {
                meshData.vertices[vertexIndex] = new Vector3(topLeftx + x, heightCurve.Evaluate(heightMap[x, y]) * heightmulti, topLefty - y);
                meshData.uvs[vertexIndex] = new Vector2((float)x/width, (float)y/height);

                if (x < width - 1 && y < height - 1) 
                {
                    // The next row begins verticesPerLine vertices later, so these two triangles
                    // cover the quad from this vertex to its right and lower neighbours.
                    meshData.AddTriangle(vertexIndex,vertexIndex+verticesPerLine+1,vertexIndex+verticesPerLine);
                    meshData.AddTriangle(vertexIndex + verticesPerLine + 1, vertexIndex, vertexIndex + 1);
                }
                vertexIndex++;
            }
        }
        return meshData;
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
        // Two triangles of three indices for each quad.
        triangles = new int[(meshWidth - 1) * (meshHeight-1) * 6];
    }
        
    public void AddTriangle(int a,int b,int c)
    {
        triangles[triangleIndex] = a;
        triangles[triangleIndex+1] = b;
        triangles[triangleIndex+2] = c;
        // Each call fills the next three slots, so triangles must be added in order.
        triangleIndex+=3;
    }

    public Mesh CreateMesh() 
    {
        Mesh mesh = new Mesh 
        {
        vertices = vertices,
        triangles = triangles,
        uv = uvs,            
        };
        mesh.RecalculateNormals();
        return mesh;
    }
}
