using UnityEngine;
using System;

/// <summary>
/// Helpers for transforms and game objects.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Visits every transform below root, and root too when includeRoot is true.
    /// </summary>
    public static void Traversal(Transform root,Action<Transform> visit,bool includeRoot)
    {
        if(includeRoot)
            visit(root);

        foreach(Transform child in root)
        {
            Traversal(child,visit,true);
        }
    }

    /// <summary>
    /// Sets the local x and y; z is kept.
    /// </summary>
    public static void SetLocalPosition(GameObject o,Vector2 position)
    {
        o.transform.localPosition = new Vector3(position.x,position.y,o.transform.localPosition.z);
    }

    /// <summary>
    /// Moves the object by dx and dy in world space.
    /// </summary>
    public static void Move(GameObject o,float dx,float dy)
    {
        Vector3 p = o.transform.position;
        o.transform.position = new Vector3(p.x + dx,p.y + dy,p.z);
    }
}
