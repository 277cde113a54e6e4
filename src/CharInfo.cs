using UnityEngine;
using System;

/// <summary>
/// One glyph of a bitmap font.
/// </summary>
[Serializable]
public class CharInfo
{
    /// <summary>
    /// Where the glyph lies in the font's texture, in fractions of it.
    /// </summary>
    public Rect uv;

    /// <summary>
    /// Size in pixels.
    /// </summary>
    public float width;
    public float height;

    /// <summary>
    /// How far the pen moves after the glyph.
    /// </summary>
    public float advance;
}
