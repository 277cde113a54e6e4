/*
 * Turns this object into a clipping mask for its UIContainer. Once initialised, children added to
 * the container are told to switch to the Z-greater shader, and removed children are sent shader
 * index 0. The RectMesh is resized whenever the rectangle's size changes, and the renderer gets
 * the Mask material from Resources.
 */
using UnityEngine;

[RequireComponent(typeof(UIContainer),typeof(MeshRenderer),typeof(RectMesh))]
public class UIClipForContainer : BaseMonoBehaviour {
    private RectMesh _meshWrapper;

    private bool _hasInited = false;

    void Awake()
    {
        EnsureInit();
    }

    public static void BroadcastChangeShaderToZGreater(GameObject o)
    {
        o.BroadcastMessage("ChangeShaderTo","Lantevan2D/TransColorZGreater",SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Ensures the init.
    /// </summary>
    public void EnsureInit()
    {
        // The flag lets EnsureInit run from Awake or from any caller, in any order, while adding
        // each event handler only once; without it the handlers would stack and fire repeatedly.
        if(!_hasInited)
        {
            UIContainer tContainer = GetComponent<UIContainer>();

            tContainer.delegateOnChildAdded += delegate(GameObject item) {
                BroadcastChangeShaderToZGreater(item);
            };

            tContainer.delegateOnChildRemoved += delegate (GameObject item) {
                item.BroadcastMessage("ChangeShaderTo",0,SendMessageOptions.DontRequireReceiver);
            };

            rectangle.delegateOnSizeChange+= delegate(Vector2 size) {
                meshWrapper.SetSize(size.x,size.y);
            };

            renderer.material = Resources.Load("Materials/Mask",typeof(Material)) as Material;

            _hasInited = true;
        }
    }

    /// <summary>
    /// Gets the mesh wrapper.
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
}
