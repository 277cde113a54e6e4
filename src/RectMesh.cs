using UnityEngine;

/// <summary>
/// One quad centred on the object, in the MeshFilter's mesh.
/// Vertices run bottom left, top left, bottom right, top right.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class RectMesh : BaseMonoBehaviour
{
    private MeshFilter _meshFilter;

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
    /// Gets the mesh, made as one white quad on first use.
    /// </summary>
    public Mesh mesh{
        get{
            if(meshFilter.mesh == null)
            {
                Mesh m = new Mesh();
                m.vertices = new Vector3[4];
                m.uv = new Vector2[4];
                m.triangles = new int[]{0,1,2,2,1,3};
                meshFilter.mesh = m;
                Color = new Color(1,1,1,1);
            }

            return meshFilter.mesh;
        }
    }

    /// <summary>
    /// Sets the quad's size.
    /// </summary>
    public void SetSize(float width,float height)
    {
        float x = width/2f;
        float y = height/2f;
        mesh.vertices = new Vector3[]{new Vector3(-x,-y,0),new Vector3(-x,y,0),new Vector3(x,-y,0),new Vector3(x,y,0)};
    }

    /// <summary>
    /// Sets the UVs, in fractions of the texture. A rotated region, stored a quarter turn round in
    /// its atlas, has its corners turned back.
    /// </summary>
    public void SetUV(float x,float y,float width,float height,bool rotated = false)
    {
        Vector2 bottomLeft = new Vector2(x,y);
        Vector2 topLeft = new Vector2(x,y+height);
        Vector2 bottomRight = new Vector2(x+width,y);
        Vector2 topRight = new Vector2(x+width,y+height);

        if(rotated)
            mesh.uv = new Vector2[]{bottomRight,bottomLeft,topRight,topLeft};
        else
            mesh.uv = new Vector2[]{bottomLeft,topLeft,bottomRight,topRight};
    }

    /// <summary>
    /// Gets or sets the quad's vertex colour.
    /// </summary>
    public Color Color{
        get{
            return mesh.colors[0];
        }
        set{
            mesh.colors = new Color[]{value,value,value,value};
        }
    }

    /// <summary>
    /// Gives this object its own copy of the mesh, so that a copy made by Instantiate stops sharing
    /// the original's.
    /// </summary>
    public void Exclusive()
    {
        meshFilter.mesh = Instantiate(mesh) as Mesh;
    }
}
