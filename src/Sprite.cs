using UnityEngine;
using System;

/// <summary>
/// An on screen Sprite, which has a Texture from TextureRegion.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(RectMesh))]
[AddComponentMenu("2D/Sprite")]
[ExecuteInEditMode]
[RequireComponent(typeof(Rectangle))]
public class Sprite : BaseMonoBehaviour 
{
    private RectMesh _meshWrapper;

    /// <summary>
    /// Actual image region during runtime.
    /// Use this to change the image region being displayed during runtime.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private TextureRegion _imageRegion;

    /// <summary>
    /// Current texture used for display.
    /// </summary>
    public Texture texture{
        get{return renderer.sharedMaterial.mainTexture;}
    }

    /// <summary>
    /// Gets the mesh wrapper, which provides methods for changing the current mesh.
    /// </summary>
    /// <value>The mesh wrapper.</value>
    public RectMesh meshWrapper{
        get{
            if(_meshWrapper == null)
            {
                _meshWrapper = GetComponent<RectMesh>();
            }
    
            return _meshWrapper;
        }
    }
    
    /// <summary>
    /// Current shader used by the sprite.
    /// </summary>
    public Shader shader{
        get{
            if(renderer.sharedMaterial == null)
                return null;
            return renderer.sharedMaterial.shader;
        }
    }

    public string ImageRegionKey{
        get{
            return _imageRegion.name;
        }
    }

    /// <summary>
    /// Sets the image region.
    /// </summary>
    /// <param name="region">Region.</param>
    public void SetImageRegion(TextureRegion region)
    {
        if(region == null)
        {
            SetImageRegionToNull();
        }
        else if(imageRegion == null)
        {
            // With no region shown yet there is no current shader to match, so the first material
            // is used.
            SetImageRegion(region,0);
        }
        else{
            int index = region.IndexOf(shader);
            SetImageRegion(region,index);
        }
    }

    /// <summary>
    /// Sets the image region to null.
    /// </summary>
    public void SetImageRegionToNull()
    {
        // Returning early keeps repeated clears from touching the renderer and mesh again.
        if(_imageRegion == null)
        {
            return;
        }

        _imageRegion = null;
        renderer.sharedMaterial = null;

        // Zero size and zero UV leave an empty quad, and the rectangle is zeroed too so touch
        // bounds match what is drawn.
        meshWrapper.SetSize(0,0);
        meshWrapper.SetUV(0,0,0,0);
        rectangle.Size = Vector2.zero;
    }

    /// <summary>
    /// Sets the image region.
    /// </summary>
    /// <param name="region">Region.</param>
    public void SetImageRegion(TextureRegion region, int materialIndex)
    {
        if(region == null)//allow set null to clear image.
        {
            SetImageRegionToNull();
            return;
        }

        // Any index outside 0..materialCount-1 falls back to 0; with three materials, 5 or -1 both
        // become 0.
        if(materialIndex > region.materialCount-1 || materialIndex < 0)
            materialIndex = 0;

        _imageRegion = region;

        // sharedMaterial is assigned, so the region's material is used directly and no
        // per-renderer copy is made here.
        renderer.sharedMaterial = region.GetMaterial(materialIndex);

        Rect ratioFrame = region.ratioFrame;

        // UVs are given as fractions of the texture, and the rotation flag lets RectMesh turn the
        // coordinates for rotated regions.
        meshWrapper.SetUV(ratioFrame.x,ratioFrame.y,ratioFrame.width,ratioFrame.height,region.isRotated);

        // Mesh and rectangle are given the same pixel size so what is drawn and the touch area
        // stay equal.
        meshWrapper.SetSize(region.width , region.height);
        rectangle.Size = new Vector2(region.width , region.height);
    }

    /// <summary>
    /// Changes to the specified shader.
    /// </summary>
    /// <param name="index">Index.</param>
    public void ChangeShaderTo(int index)
    {
        // renderer.material makes a copy of the material for this renderer, unlike the
        // sharedMaterial used by SetImageRegion. A region must already be set here, and the index
        // is not range checked.
        renderer.material = imageRegion.GetMaterial(index);
    }

    /// <summary>
    /// Changes to the specified shader.
    /// </summary>
    /// <param name="shaderName">Shader name.</param>
    public bool ChangeShaderTo(string shaderName)
    {
        // Returns false without changing anything when there is no region, when the shader name is
        // not found, or when no material of the region uses that shader.
        if(imageRegion == null)
            return false;
        Shader shader = Shader.Find(shaderName);

        if(shader == null)
            return false;

        int index = imageRegion.IndexOf(shader);

        if(index < 0)
            return false;

        ChangeShaderTo(index);

        return true;
    }

    /// <summary>
    /// Gets the list of available shader.
    /// </summary>
    /// <value>The avaliable shaders.</value>
    public Shader[] avaliableShaders{
        get{
            // Returns null, not an empty array, when no region is set.
            if(_imageRegion == null)
                return null;

            Shader[] ss = new Shader[_imageRegion.materialCount];

            for(int i = 0;i<ss.Length;i++)
            {
                ss[i] = _imageRegion.GetMaterial(i).shader;
            }

            return ss;
        }
    }

    /// <summary>
    /// Gets the current image region.
    /// </summary>
    /// <value>The image region.</value>
    public TextureRegion imageRegion{
        get{
            return _imageRegion;
        }
    }

    /// <summary>
    /// Refreshs current image.Used in Editor.
    /// </summary>
    public void Refresh()
    {
        // Running the region through SetImageRegion again rebuilds the material, UVs and size from
        // its current data.
        SetImageRegion (imageRegion);
    }

    #region Unity Event
    void Awake()
    {
        Refresh();
    }

    void OnEnable()
    {
        // In edit mode OnEnable runs again after scripts reload, which rebuilds the mesh from the
        // serialized region.
        if(Application.isEditor)
            Refresh();
    }

    void Enable()
    {
        Mesh m = meshWrapper.mesh;
    }
    #endregion


    #region Public Method
    /// <summary>
    /// Debugs the print sprite info.
    /// </summary>
    [ContextMenu("DebugPrint")]
    public void DebugPrint()
    {
        Debug.Log("Sprite " + _imageRegion.name + " " + _imageRegion.width + "x" + _imageRegion.height + " shader " + shader.name);
    }
    #endregion

    #region Create instance
    /// <summary>
    /// copy this sprite and all child who has RectMesh to a new instance.
    /// </summary>
    public Sprite InstantiateDeep()
    {
        // Instantiate copies the whole hierarchy. Every RectMesh and TextMeshWrapper below it is
        // then made exclusive, so editing the copy's mesh leaves the original alone.
        GameObject o = Instantiate(gameObject) as GameObject;
        Utils.Traversal(o.transform,delegate (Transform obj){
            RectMesh m = obj.GetComponent<RectMesh>();
            if(m != null)
            {
                m.Exclusive();
            }

            TextMeshWrapper text = obj.GetComponent<TextMeshWrapper>();
            if(text != null)
            {
                text.Exclusive();
            }
        },true);

        return o.GetComponent<Sprite>();
    }

    /// <summary>
    /// Create Sprite instance based on the ImageRegion,added to scene.
    /// </summary>
    /// <returns>The sprite.</returns>
    public static Sprite CreateSprite(TextureRegion image)
    {
        // The GameObject is named after the region. AddComponent brings in the required
        // MeshRenderer, RectMesh and Rectangle before the region is set.
        GameObject o = new GameObject(image.name);
        Sprite s = o.AddComponent<Sprite>();
        s.SetImageRegion(image);

        return s;
    }
    #endregion
}
