using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A bitmap font: its glyphs by character, and its texture under different shaders.
/// </summary>
[Serializable]
public class TextFont
{
    public Material[] materials;

    /// <summary>
    /// The characters the font has; charInfos holds the glyph of each, in the same order.
    /// </summary>
    public string characters;
    public CharInfo[] charInfos;

    /// <summary>
    /// Gets a glyph for each character of text; characters the font lacks are left out.
    /// </summary>
    public CharInfo[] GetCharInfos(string text)
    {
        List<CharInfo> infos = new List<CharInfo>();
        foreach(char c in text)
        {
            int index = characters.IndexOf(c);
            if(index >= 0)
                infos.Add(charInfos[index]);
        }

        return infos.ToArray();
    }

    /// <summary>
    /// Index of the first material using the shader, or -1.
    /// </summary>
    public int IndexOf(Shader shader)
    {
        return Array.FindIndex(materials,m => m.shader == shader);
    }
}
