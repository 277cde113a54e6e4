using UnityEngine;
using System;

[RequireComponent(typeof(TextMeshWrapper))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Sprite/TextSprite")]
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
public class TextSprite : BaseMonoBehaviour
{
    [SerializeField]
    private TextFont _font;

    /// <summary>
    /// Gets or sets the font.
    /// </summary>
    /// <value>The font.</value>
    public TextFont font{
        get{
            return _font;
        }
        set{
            _font = value;
            // Each new font starts on its first material.
            ChangeShaderTo(0);
        }
    }

    private TextMeshWrapper _textMeshWrapper;

    /// <summary>
    /// Gets the text mesh wrapper.
    /// </summary>
    /// <value>The text mesh.</value>
    public TextMeshWrapper textMesh{
        get{
            if(_textMeshWrapper == null)
            {
                _textMeshWrapper = GetComponent<TextMeshWrapper>();
            }

            return _textMeshWrapper;
        }
    }


    [SerializeField]
    private string _text = string.Empty;

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>The text.</value>
    public string text{
        get{
            return _text;
        }

        set{
            _text = value;

            //update mesh.
            string[] cs = _text.Split(new string[]{"\n"},StringSplitOptions.None);
            CharInfo[][] list = new CharInfo[cs.Length][];
            for(int i = 0 ;i<cs.Length;i++)
            {
                list[i] = _font.GetCharInfos(cs[i]);
            }

            textMesh.UpdateMesh(list);
        }
    }

    /// <summary>
    /// Gets the shader.
    /// </summary>
    /// <value>The shader.</value>
    public Shader shader{
        get{
            if(renderer.sharedMaterial == null)
                return null;
            return renderer.sharedMaterial.shader;
        }
    }

    /// <summary>
    /// Changes to the specified shader.
    /// </summary>
    /// <param name="index">Index.</param>
    public void ChangeShaderTo(int index)
    {
        // Gives this renderer its own copy of the font material; the index must be valid for the
        // font's materials.
        renderer.material = _font.materials[index];
    }

    /// <summary>
    /// Changes the shader to.
    /// </summary>
    /// <returns><c>true</c>, if shader to was changed, <c>false</c> otherwise.</returns>
    /// <param name="shaderName">Shader name.</param>
    public bool ChangeShaderTo(string shaderName)
    {
        Shader shader = Shader.Find(shaderName);

        if(shader == null)
            return false;

        int index = _font.IndexOf(shader);

        if(index < 0)
            return false;

        ChangeShaderTo(index);

        return true;
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>The color.</value>
    public Color Color{
        get{
            return textMesh.Color;
        }
        set{
            textMesh.Color = value;
        }
    }

    /// <summary>
    /// Calculates the width of characters start to end-1 of that line of the text, from the font's
    /// advances.
    /// </summary>
    /// <returns>The width.</returns>
    public float CalculateWidth(int start, int end, int line)
    {
        string lineText = _text.Split(new string[]{"\n"},StringSplitOptions.None)[line];
        float width = 0;
        foreach(CharInfo c in _font.GetCharInfos(lineText.Substring(start,end - start)))
        {
            width += c.advance;
        }

        return width;
    }

}
