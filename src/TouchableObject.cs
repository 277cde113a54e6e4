using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Takes touches inside its Rectangle's LossyBounds, and within its clip bounds while those are set.
/// Once a frame the screen's touches are routed to every touchable object. Touch positions are world
/// positions: a 2D camera at one unit a pixel.
/// </summary>
[RequireComponent(typeof(Rectangle))]
public class TouchableObject : BaseMonoBehaviour
{
    private Func<bool> _downEvent;
    private Action<TouchWrapper> _moveEvent;
    private Action _upEvent;
    private Action _clickEvent;

    private bool _isClipped = false;
    private Rect _clipBounds;

    /// <summary>
    /// The frame whose touches were routed last.
    /// </summary>
    private static int _routedFrame = -1;

    /// <summary>
    /// Each finger down, with the objects that follow it.
    /// </summary>
    private static Dictionary<int,TouchWrapper> _touches = new Dictionary<int,TouchWrapper>();
    private static Dictionary<int,List<TouchableObject>> _followers = new Dictionary<int,List<TouchableObject>>();

    /// <summary>
    /// Sets the handler of a touch beginning on the object; returning true keeps the touch from the
    /// objects behind.
    /// </summary>
    public void SetDownEvent(Func<bool> handler)
    {
        _downEvent = handler;
    }

    public void SetMoveEvent(Action<TouchWrapper> handler)
    {
        _moveEvent = handler;
    }

    public void SetUpEvent(Action handler)
    {
        _upEvent = handler;
    }

    /// <summary>
    /// Sets the handler of a touch that began on the object and ended inside it.
    /// </summary>
    public void SetClickEvent(Action handler)
    {
        _clickEvent = handler;
    }

    public void EnableClipBoundsAndSetTo(Rect bounds)
    {
        _clipBounds = bounds;
        _isClipped = true;
    }

    public void DisableClipBounds()
    {
        _isClipped = false;
    }

    private bool Contains(Vector2 point)
    {
        return rectangle.LossyBounds.Contains(point) && (!_isClipped || _clipBounds.Contains(point));
    }

    void Update()
    {
        if(_routedFrame == Time.frameCount)
            return;

        _routedFrame = Time.frameCount;
        foreach(Touch touch in Input.touches)
        {
            Route(touch);
        }
    }

    /// <summary>
    /// A touch that begins goes to the objects under it front to back (smaller z first), until a
    /// down handler returns true; those objects then follow it to its end.
    /// </summary>
    private static void Route(Touch touch)
    {
        if(touch.phase == TouchPhase.Began)
        {
            TouchWrapper down = new TouchWrapper();
            down.position = down.downPosition = touch.position;
            _touches[touch.fingerId] = down;

            List<TouchableObject> followers = new List<TouchableObject>();
            _followers[touch.fingerId] = followers;
            foreach(TouchableObject o in FindObjectsOfType(typeof(TouchableObject)).Cast<TouchableObject>()
                    .Where(o => o.Contains(touch.position)).OrderBy(o => o.transform.position.z))
            {
                followers.Add(o);
                if(o._downEvent != null && o._downEvent())
                    break;
            }
            return;
        }

        TouchWrapper wrapper;
        if(!_touches.TryGetValue(touch.fingerId,out wrapper))
            return;

        wrapper.position = touch.position;
        wrapper.deltaPosition = touch.deltaPosition;
        List<TouchableObject> objects = _followers[touch.fingerId];

        if(touch.phase == TouchPhase.Moved)
        {
            foreach(TouchableObject o in objects)
            {
                if(o._moveEvent != null)
                    o._moveEvent(wrapper);
            }
        }
        else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            _touches.Remove(touch.fingerId);
            _followers.Remove(touch.fingerId);
            foreach(TouchableObject o in objects)
            {
                if(o._upEvent != null)
                    o._upEvent();
                if(touch.phase == TouchPhase.Ended && o._clickEvent != null && o.Contains(touch.position))
                    o._clickEvent();
            }
        }
    }
}
