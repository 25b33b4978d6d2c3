/*
 * Shows generated maps. `DrawTexture` puts a texture on a flat renderer stretched to the texture's
 * pixel size. `DrawMesh` builds a mesh from `MeshData` for both display and collision, then
 * textures it.
 */
using UnityEngine;

public class MapDisplay : MonoBehaviour
{
    public Renderer textureRenderer;

    public MeshFilter MeshFilter;
    public MeshRenderer MeshRenderer;
    public MeshCollider meshCollider;

    public void DrawTexture(Texture2D texture)
    { 

        textureRenderer.sharedMaterial.mainTexture = texture;
        textureRenderer.transform.localScale = new Vector3(texture.width, 1, texture.height);
    }


    public void DrawMesh(MeshData meshData, Texture2D texture)
    {
        MeshFilter.sharedMesh = meshData.CreateMesh();
        // CreateMesh is called a second time, so the collider gets its own Mesh instance.
        meshCollider.sharedMesh = meshData.CreateMesh();

        MeshRenderer.sharedMaterial.mainTexture = texture;
    }
}
