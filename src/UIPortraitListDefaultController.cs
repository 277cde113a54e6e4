/*
 * Scrolls a UIPortraitList vertically using touch callbacks and a per-frame state machine.
 * Touching down stops any motion, and moving drags the children, slowed when the list is pulled
 * past either end. Releasing either springs back toward the edge that is out of bounds or flings
 * with the averaged drag speed. Update then advances AutoMove or BackMove through MoveChildren,
 * which also reports list.progress to listeners.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIPortraitList),typeof(TouchableObject))]
[AddComponentMenu("2D/UI/PortraitList")]
public class UIPortraitListDefaultController : BaseMonoBehaviour {
    private enum Status{
        Stop,
        UnderControl,
        AutoMove,
        BackMove
    }
    
    /// <summary>
    /// 移动速度.
    /// </summary>
    private float _movingV = 0;
    /// <summary>
    /// Update does per-frame work only in AutoMove and BackMove; Stop and UnderControl are left to
    /// the touch callbacks.
    /// </summary>
    private Status _status = Status.Stop;
    
    /// <summary>
    /// Raises the start dragging event.
    /// </summary>
    public event Action<TouchWrapper> delegateOnMoveStart;
    
    public event Action<float> delegateOnProgressChange;
    
    void Awake()
    {
        InitDownEvent();
        InitMoveEvent();
        InitUpEvent();
    }

    private UIPortraitList _list;
    public UIPortraitList list{
        get{
            if(_list == null)
            {
                _list = GetComponent<UIPortraitList>();
            }

            return _list;
        }
    }

    public UIContainer container{
        get{
            return list.container;
        }
    }

    #region Controllers
    private void InitDownEvent()
    {
        touchableObject.SetDownEvent(delegate () {
            //Reset moving flag.
            _movingV = 0;
            // Touching down halts any fling or spring-back that is still running.
            _status=Status.Stop;
            return false;
        });
    }
    
    private void MoveChildren(float dy)
    {
        list.MoveChildren(dy);
        if(delegateOnProgressChange != null)
            delegateOnProgressChange(list.progress);
    }
    
    private void InitMoveEvent()
    {
        touchableObject.SetMoveEvent(delegate (TouchWrapper wrapper) {
            if(!list.isContentFillViewPort)
                return ;
            
            if(_status == Status.Stop  )
            {
                // A drag counts as started only after the touch moves more than 5 units vertically
                // from the down point, and delegateOnMoveStart fires at that change from Stop.
                if(Mathf.Abs(wrapper.position.y - wrapper.downPosition.y) > 5)
                {
                    _status = Status.UnderControl;
                    
                    if(delegateOnMoveStart != null)
                    {
                        delegateOnMoveStart(wrapper);
                    }
                }
            }

            // Keeps a running average of the drag deltas: with _movingV at 10 and a delta of 6 it
            // becomes 8, which smooths the speed later used for a fling.
            _movingV = (_movingV + wrapper.deltaPosition.y)/2f;
            
            if(list.LengthOfFirstItemExceedBounds >= 0 && list.LengthOfLastItemExceedBounds <= 0)
            {
                MoveChildren(wrapper.deltaPosition.y);
            }
            else
            {
                if(list.LengthOfFirstItemExceedBounds < 0)
                {
                    // Rubber-band drag, where the overshoot slows the movement: a 40-unit head gap
                    // divides an 8-unit delta by 2+2=4, so the children move 2.
                    MoveChildren(wrapper.deltaPosition.y / (2+Mathf.Abs(list.LengthOfFirstItemExceedBounds)/20f));
                }
                if(list.LengthOfLastItemExceedBounds > 0)
                {  
                    MoveChildren(wrapper.deltaPosition.y /(2+Mathf.Abs(list.LengthOfLastItemExceedBounds)/20f));
                }
            }
        });
    }
    
    private void InitUpEvent()
    {
        touchableObject.SetUpEvent(delegate () {
            if(!list.isContentFillViewPort)
                return ;

            float exceedBoundsLength = list.LengthOfFirstItemExceedBounds;
            if(!list.isContentFillViewPort || exceedBoundsLength < 0)
            {
                
                // A negative head length means there is a gap above the first item; a gap of 10
                // gives a speed of 50, moving the children up until OnBackMove snaps them into
                // place.
                _movingV = -exceedBoundsLength*5;
                _status = Status.BackMove;
            }
            else if((exceedBoundsLength = list.LengthOfLastItemExceedBounds) > 0)
            {
                _movingV = -exceedBoundsLength*5;
                _status = Status.BackMove;
            }
            else{
                // When the list is within bounds, the averaged drag speed is scaled by 40 to start
                // the fling.
                _movingV *= 40;
                _status = Status.AutoMove;
            }
        });
    }
    
    private void OnBackMove()
    {
        MoveChildren(_movingV*Time.deltaTime);

        // Positive speed means a head gap is being closed; once the length reaches zero or passes
        // it, the overshoot is moved back so the first item sits exactly on the top edge.
        if(_movingV > 0)
        {
            float lenOfHead = list.LengthOfFirstItemExceedBounds;
            if( lenOfHead >= 0)
            {
                MoveChildren(-lenOfHead);
                _status = Status.Stop;
            }
        }
        else if(_movingV < 0){
            float lenOfTail = list.LengthOfLastItemExceedBounds;
            if(lenOfTail<=0)
            {
                MoveChildren(-lenOfTail);
                _status = Status.Stop;
            }
        }
    }
    
    private void OnAutoMove()
    {
        // Speed decays toward zero by 300 units per second, so a fling of 600 ends after about 2
        // seconds.
        float deltaV = Time.deltaTime*300;

        MoveChildren(_movingV*Time.deltaTime);
        
        if(_movingV > 0)
        {
            _movingV = _movingV - deltaV < 0? 0 : _movingV - deltaV;
        }
        else if(_movingV < 0)
        {
            _movingV = _movingV + deltaV > 0 ? 0 : _movingV + deltaV;
        }
        
        if(container.Count > 0)
        {
            float lenOfHead = list.LengthOfFirstItemExceedBounds;
            float lenOfTail = list.LengthOfLastItemExceedBounds;
            // A fling that opens a gap at either end is snapped straight back and stopped rather
            // than sprung back.
            if( lenOfHead < 0 || !list.isContentFillViewPort)
            {
                MoveChildren(-lenOfHead);
                _status = Status.Stop;
            }
            else if(lenOfTail > 0)
            {
                MoveChildren(-lenOfTail);
                _status = Status.Stop;
            }
        }
        
        if(_movingV == 0)
        {
            _status=Status.Stop;
        }
    }

    #endregion
    
    void Update()
    {
        
        switch(_status)
        {
        case Status.AutoMove:
            OnAutoMove();
            break;
        case Status.BackMove:
            OnBackMove();
            break;
        }
    }
}
