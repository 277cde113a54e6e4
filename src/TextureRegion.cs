using UnityEngine;
using System;

/// <summary>
/// A region of a texture, with its materials: the same texture under different shaders.
/// </summary>
[Serializable]
public class TextureRegion
{
    public string name;

    /// <summary>
    /// Size shown, in pixels.
    /// </summary>
    public int width;
    public int height;

    /// <summary>
    /// The region in fractions of the texture.
    /// </summary>
    public Rect ratioFrame;

    /// <summary>
    /// Whether the region is stored a quarter turn round in its atlas.
    /// </summary>
    public bool isRotated;

    public Material[] materials;

    public int materialCount{
        get{
            return materials.Length;
        }
    }

    public Material GetMaterial(int index)
    {
        return materials[index];
    }

    /// <summary>
    /// Index of the first material using the shader, or -1.
    /// </summary>
    public int IndexOf(Shader shader)
    {
        return Array.FindIndex(materials,m => m.shader == shader);
    }
}
