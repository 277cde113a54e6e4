using UnityEngine;

/// <summary>
/// Base of every component: cached lookups of the components that they share, and the position.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
    private Rectangle _rectangle;
    private TouchableObject _touchableObject;
    private Sprite _sprite;

    /// <summary>
    /// Gets the object's rectangle.
    /// </summary>
    public Rectangle rectangle{
        get{
            if(_rectangle == null)
            {
                _rectangle = GetComponent<Rectangle>();
            }

            return _rectangle;
        }
    }

    /// <summary>
    /// Gets the object's touchable object.
    /// </summary>
    public TouchableObject touchableObject{
        get{
            if(_touchableObject == null)
            {
                _touchableObject = GetComponent<TouchableObject>();
            }

            return _touchableObject;
        }
    }

    /// <summary>
    /// Gets the object's sprite.
    /// </summary>
    public Sprite sprite{
        get{
            if(_sprite == null)
            {
                _sprite = GetComponent<Sprite>();
            }

            return _sprite;
        }
    }

    /// <summary>
    /// Gets or sets the world x and y; z is kept.
    /// </summary>
    public Vector2 Position{
        get{
            return transform.position;
        }
        set{
            transform.position = new Vector3(value.x,value.y,transform.position.z);
        }
    }
}
