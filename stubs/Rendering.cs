// Stand-in for the Unity engine: renderers, materials, meshes, textures and curves. Nothing is
// drawn: textures and meshes keep their data for whoever reads them.
using N = System.Numerics;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Material
    {
        public Texture2D mainTexture;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshCollider : Component
    {
        /// <summary>Triangles in a block: the blocks' boxes let a ray pass by most of the mesh.</summary>
        internal const int BlockSize = 64;
        public Mesh sharedMesh;
        Mesh placedMesh;
        N.Matrix4x4 placedAt;
        internal N.Vector3[] worldVertices, blockMin, blockMax;

        /// <summary>Puts the mesh's vertices and the blocks' boxes in the world again when the mesh or
        /// the transform has changed.</summary>
        internal void Place()
        {
            N.Matrix4x4 toWorld = transform.localToWorld;
            if (placedMesh == sharedMesh && placedAt == toWorld)
            {
                return;
            }
            worldVertices = System.Array.ConvertAll(sharedMesh.vertices, v => N.Vector3.Transform(v.N, toWorld));
            int[] triangles = sharedMesh.triangles;
            int blocks = (triangles.Length / 3 + BlockSize - 1) / BlockSize;
            blockMin = new N.Vector3[blocks];
            blockMax = new N.Vector3[blocks];
            for (int block = 0; block < blocks; block++)
            {
                blockMin[block] = new N.Vector3(float.MaxValue);
                blockMax[block] = new N.Vector3(float.MinValue);
                for (int i = block * BlockSize * 3; i < System.Math.Min(triangles.Length, (block + 1) * BlockSize * 3); i++)
                {
                    blockMin[block] = N.Vector3.Min(blockMin[block], worldVertices[triangles[i]]);
                    blockMax[block] = N.Vector3.Max(blockMax[block], worldVertices[triangles[i]]);
                }
            }
            placedMesh = sharedMesh;
            placedAt = toWorld;
        }
    }

    public class Mesh
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
        public Vector3[] normals;

        /// <summary>Each vertex's normal: the sum of its triangles' normals, weighted by their area.</summary>
        public void RecalculateNormals()
        {
            N.Vector3[] sums = new N.Vector3[vertices.Length];
            for (int i = 0; i < triangles.Length; i += 3)
            {
                N.Vector3 a = vertices[triangles[i]].N;
                N.Vector3 face = N.Vector3.Cross(vertices[triangles[i + 1]].N - a, vertices[triangles[i + 2]].N - a);
                for (int k = 0; k < 3; k++)
                {
                    sums[triangles[i + k]] += face;
                }
            }
            normals = System.Array.ConvertAll(sums, n => new Vector3(N.Vector3.Normalize(n)));
        }
    }

    public class Texture2D
    {
        public int width { get; }
        public int height { get; }
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Takes width × height colours, row by row from the bottom.</summary>
        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public Color GetPixel(int x, int y) => pixels[y * width + x];

        /// <summary>Unity uploads the pixels to the graphics card here; there is none.</summary>
        public void Apply()
        {
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        /// <summary>The curve at time: a cubic Hermite between the two keyframes round it, held flat
        /// before the first and after the last.</summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time, t = (time - a.time) / span, t2 = t * t, t3 = t2 * t;
                    return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * span * a.outTangent
                        + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * span * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
