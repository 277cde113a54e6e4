/*
 * Looks up and keeps the sibling UIContainer when the component wakes.
 */
using UnityEngine;

[RequireComponent(typeof(UIContainer))]
public class UIWheelList : BaseMonoBehaviour {

    private UIContainer _container;
	// Use this for initialization
	void Awake () {
        _container = GetComponent<UIContainer>();
	}
	
}
