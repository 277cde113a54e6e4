using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lines of glyph quads in the MeshFilter's mesh.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class TextMeshWrapper : BaseMonoBehaviour
{
    private MeshFilter _meshFilter;

    [SerializeField]
    private Color _color = new Color(1,1,1,1);

    private MeshFilter meshFilter{
        get{
            if(_meshFilter == null)
            {
                _meshFilter = GetComponent<MeshFilter>();
            }

            return _meshFilter;
        }
    }

    /// <summary>
    /// Gets the mesh, made empty on first use.
    /// </summary>
    public Mesh mesh{
        get{
            if(meshFilter.mesh == null)
            {
                meshFilter.mesh = new Mesh();
            }

            return meshFilter.mesh;
        }
    }

    /// <summary>
    /// Lays out one quad a glyph, one array a line: side by side from x 0, the first line's top at
    /// y 0, each line below the one before by the height of that one's tallest glyph.
    /// </summary>
    public void UpdateMesh(CharInfo[][] lines)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        float top = 0;

        foreach(CharInfo[] line in lines)
        {
            float x = 0;
            float lineHeight = 0;
            foreach(CharInfo c in line)
            {
                int i = vertices.Count;
                vertices.Add(new Vector3(x,top - c.height,0));
                vertices.Add(new Vector3(x,top,0));
                vertices.Add(new Vector3(x + c.width,top - c.height,0));
                vertices.Add(new Vector3(x + c.width,top,0));
                uv.Add(new Vector2(c.uv.x,c.uv.y));
                uv.Add(new Vector2(c.uv.x,c.uv.yMax));
                uv.Add(new Vector2(c.uv.x + c.uv.width,c.uv.y));
                uv.Add(new Vector2(c.uv.x + c.uv.width,c.uv.yMax));
                triangles.AddRange(new int[]{i,i+1,i+2,i+2,i+1,i+3});

                x += c.advance;
                if(c.height > lineHeight)
                    lineHeight = c.height;
            }
            top -= lineHeight;
        }

        mesh.Clear();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        Color = _color;
    }

    /// <summary>
    /// Gets or sets every glyph's vertex colour.
    /// </summary>
    public Color Color{
        get{
            return _color;
        }
        set{
            _color = value;
            Color[] colors = new Color[mesh.vertices.Length];
            for(int i = 0;i<colors.Length;i++)
            {
                colors[i] = value;
            }
            mesh.colors = colors;
        }
    }

    /// <summary>
    /// Gives this object its own copy of the mesh, as Sprite.InstantiateDeep expects.
    /// </summary>
    public void Exclusive()
    {
        meshFilter.mesh = Instantiate(mesh) as Mesh;
    }
}
