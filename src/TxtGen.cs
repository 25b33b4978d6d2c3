/*
 * Turns colors or heights into textures. `texturefrommap` writes a row-major color array into a
 * point-filtered texture clamped at its edges. `texturefromheight` maps each height to grey, 0
 * black and 1 white, then passes the colors through `texturefrommap`.
 */
using UnityEngine;

public static class TxtGen
{
    public static Texture2D texturefrommap(Color[] colormap, int width, int height) 
    {
        Texture2D texture= new Texture2D(width, height);
        texture.filterMode= FilterMode.Point;
        texture.wrapMode= TextureWrapMode.Clamp;
        // SetPixels needs width × height colors in row-major order.
        texture.SetPixels(colormap);
        texture.Apply();
        return texture;
    }

    public static Texture2D texturefromheight(float[,] noiseMap) 
    {
        int width = noiseMap.GetLength(0);
        int height = noiseMap.GetLength(1);
        Texture2D texture = new Texture2D(width, height);
        Color[] colormap = new Color[height * width];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Row-major, so the array matches what texturefrommap passes to SetPixels.
                colormap[y * width + x] = Color.Lerp(Color.black, Color.white, noiseMap[x, y]);
            }
        }
        return texturefrommap(colormap, width, height);
    }
}
