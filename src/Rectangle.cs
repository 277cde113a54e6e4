using UnityEngine;
using System;

/// <summary>
/// The object's size, centred on its position: what is drawn and what is touched.
/// </summary>
public class Rectangle : BaseMonoBehaviour
{
    /// <summary>
    /// Raised with the new size whenever Size is set.
    /// </summary>
    public event Action<Vector2> delegateOnSizeChange;

    [SerializeField]
    private Vector2 _size;

    /// <summary>
    /// Gets or sets the size.
    /// </summary>
    public Vector2 Size{
        get{
            return _size;
        }
        set{
            _size = value;
            if(delegateOnSizeChange != null)
                delegateOnSizeChange(value);
        }
    }

    /// <summary>
    /// Gets the world bounds: Size scaled by the lossy scale, centred on the position.
    /// </summary>
    public Rect LossyBounds{
        get{
            Vector3 scale = transform.lossyScale;
            float width = _size.x * scale.x;
            float height = _size.y * scale.y;
            return new Rect(transform.position.x - width/2f,transform.position.y - height/2f,width,height);
        }
    }
}
