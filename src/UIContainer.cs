using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Rectangle))]
[AddComponentMenu("2D/UI/Container")]
[RequireComponent(typeof(TouchableObject))]
public class UIContainer : BaseMonoBehaviour {
    public event Action<GameObject> delegateOnChildAdded;
    public event Action<GameObject> delegateOnChildRemoved;

    /// <summary>
    /// 所有子元素的列表.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private List<GameObject> _items = new List<GameObject>();

    /// <summary>
    /// 更新所有子元素的content rect.
    /// </summary>
    public void UpdateChildrensTouchClipBounds()
    {
        foreach(GameObject o in _items)
        {
            // The bounds are in world space, so this must be called again after the container
            // moves or is resized.
            o.BroadcastMessage("EnableClipBoundsAndSetTo",rectangle.LossyBounds,SendMessageOptions.DontRequireReceiver);
        }
    }



    /// <summary>
    /// 添加子元素.
    /// </summary>
    /// <param name="item">Item.</param>
    public void AddItem(GameObject item)
    {
        _items.Add(item);
        item.BroadcastMessage("EnableClipBoundsAndSetTo",rectangle.LossyBounds,SendMessageOptions.DontRequireReceiver);
        if(delegateOnChildAdded != null)
            delegateOnChildAdded(item);
    }

    /// <summary>
    /// Adds the item at specified index.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="index">Index.</param>
    public void AddItem(GameObject item,int index)
    {
        _items.Insert(index,item);
        item.BroadcastMessage("EnableClipBoundsAndSetTo",rectangle.LossyBounds,SendMessageOptions.DontRequireReceiver);
        if(delegateOnChildAdded != null)
            delegateOnChildAdded(item);
    }

    /// <summary>
    /// 移除子元素.
    /// </summary>
    /// <param name="item">Item.</param>
    public void RemoveItem(GameObject item)
    {
        // Removing an item that is not in the list still sends the disable message and raises the
        // event.
        _items.Remove(item);
        item.BroadcastMessage("DisableClipBounds",SendMessageOptions.DontRequireReceiver);

        if(delegateOnChildRemoved != null)
            delegateOnChildRemoved(item);
    }

    /// <summary>
    /// Removes the item by index.
    /// </summary>
    /// <param name="idx">Index.</param>
    public virtual void RemoveItem(int idx)
    {
        RemoveItem(_items[idx]);
    }

    /// <summary>
    /// Replaces the item.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="index">Index.</param>
    public void ReplaceItem(GameObject item,int index)
    {
        // Unlike AddItem and RemoveItem, no clip bounds messages are sent here, so only the event
        // handlers react to the swap.
        GameObject oldItem = _items[index];
        _items[index] = item;
        
        if(delegateOnChildRemoved != null)
            delegateOnChildRemoved(oldItem);
        
        if(delegateOnChildAdded != null)
            delegateOnChildAdded(item);
    }

    /// <summary>
    /// Removes all.
    /// </summary>
    public void RemoveAll()
    {
        // Removing from index 0 while Count is above zero empties the list even when a handler
        // removes items too.
        while(Count > 0) 
        {
            RemoveItem(0);
        }
    }
    
    /// <summary>
    /// Access the item by index.
    /// </summary>
    /// <param name="index">Index.</param>
    public GameObject this[int index]{
        get{
            return _items[index];
        }
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <value>The count.</value>
    public int Count{
        get{
            return _items.Count;
        }
    }
}
