using UnityEngine;

[RequireComponent(typeof(UIContainer))]
public class UIPortraitList : BaseMonoBehaviour {
    private UIContainer _container;

    [SerializeField]
    [HideInInspector]
    private float _itemSize = 10;
    
    /// <summary>
    /// Gets the item size.
    /// </summary>
    /// <value>The size of the item.</value>
    public float ItemSize{
        get{
            return _itemSize;
        }
        set{
            _itemSize = value;
            Layout();
        }
    }

    /// <summary>
    /// Gets the container.
    /// </summary>
    /// <value>The container.</value>
    public UIContainer container{
        get{
            // The layout handlers are added when the container is first accessed, so items added
            // before that do not cause a layout.
            if(_container == null)
            {
                _container = GetComponent<UIContainer>();

                _container.delegateOnChildAdded += delegate( GameObject obj) {
                    Layout();
                };
                _container.delegateOnChildRemoved += delegate (GameObject obj) {
                    Layout();
                };
            }
            return _container;
        }
    }

    public void Layout()
    {
        // Items are stacked downward from the top edge, each centered inside its own slot: with
        // height 100 and item size 10, the centers sit at 45, 35, 25 and so on.
        Vector2 pos = new Vector2(0,rectangle.LossyBounds.height /2f);
        for(int i = 0 ; i< container.Count ; i++)
        {            
            pos.y -= _itemSize / 2f;
            Utils.SetLocalPosition(container[i],pos);
            pos.y -= _itemSize / 2f;
        }
    }

    public void MoveChildren(float dy)
    {
        for(int i = 0;i<container.Count;i++)
        {
            Utils.Move(container[i],0,dy);
        }
    }

    /// <summary>
    /// 计算头部溢出的距离.
    /// 头部为负
    /// </summary>
    /// <value>The length of the first item exceed bounds.</value>
    public float LengthOfFirstItemExceedBounds{
        get{
            if(container.Count == 0)
                return 0;
            
            float firstY = container[0].transform.position.y;
            
            Rect rect = rectangle.LossyBounds;

            // Distance from the top edge of the first item to the top of the view; it is negative
            // when the content has been pulled down past the top.
            return firstY + _itemSize/2f - rect.yMax;
        }
    }

    /// <summary>
    /// 内容是否足够填满视口.
    /// 真时为正.
    /// </summary>
    /// <value><c>true</c> if is content fill view port; otherwise, <c>false</c>.</value>
    public bool isContentFillViewPort{
        get
        {
            if (container.Count == 0)
                return false;
        
            float firstY = container[0].transform.position.y;
            float lastY = container[container.Count - 1].transform.position.y;

            Rect rect = rectangle.LossyBounds;

            // Content height is the distance between the first and last centers plus one item:
            // three items of 10 spaced 10 apart give 30.
            return firstY-lastY + _itemSize >= rect.height;
        }
    }

    /// <summary>
    /// 尾部溢出距离.
    /// 尾部为正
    /// </summary>
    /// <value>The length of the last item exceed bounds.</value>
    public float LengthOfLastItemExceedBounds{
        get{
            if(container.Count == 0)
                return 0;

            float lastY = container[container.Count - 1].transform.position.y;
            
            Rect rect = rectangle.LossyBounds;
            
            // Distance from the bottom edge of the last item to the bottom of the view; it is
            // positive when the content has been pushed up past the bottom.
            return lastY - _itemSize/2f - rect.yMin;
        }
    }

    /// <summary>
    /// 返回位置百分比.
    /// </summary>
    /// <value>The persent.</value>
    public float progress{
        get{
            if(!isContentFillViewPort)
                return 0;

            float len = 0;
            // Fraction of the scroll range (content height less view height) already moved past:
            // with 20 scrolled off the top of a view 100 high and content 180 high, progress is
            // 0.25. Content that just fills the view has no range.
            if((len = LengthOfFirstItemExceedBounds)<0)
                return 0;


            float firstY = container[0].transform.position.y;
            float lastY = container[container.Count - 1].transform.position.y;
            float range = firstY - lastY + _itemSize - rectangle.LossyBounds.height;
            return range > 0 ? len/range : 0;
        }
    }
}
