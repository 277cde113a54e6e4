using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Sprite))]
public class SpriteAnimation : BaseMonoBehaviour {
    /// <summary>
    /// StopQueue plays a sequence and throws away all queued entries; Normal leaves the queue as it
    /// is.
    /// </summary>
    public enum PlayMode{
        Normal,
        StopQueue
    }

    /// <summary>
    /// 帧间隔.
    /// </summary>
    [Range(0.016f,5)]
    public float frameDuration=1;

    public FrameSequences sequences;

    /// <summary>
    /// Raised with the index of the frame being left whenever the frame that follows is not the
    /// last one.
    /// </summary>
    public event System.Action<int> delegateSequenceMiddle;
    /// <summary>
    /// Raised with the name of the sequence that reached its end, after the next queued sequence
    /// (if any) has started.
    /// </summary>
    public System.Action<string> delegateSequenceEnd;

    public bool autoPlay = false;

    /// <summary>
    /// 时间累积.
    /// </summary>
    private float _timeCount;

    /// <summary>
    /// 是否在播放.
    /// </summary>
    private bool _isPlaying = false;

    /// <summary>
    /// 播放待队列.
    /// </summary>
    private List<string> _queueList = new List<string>();

    /// <summary>
    /// 播放序列.
    /// </summary>
    private int _sequenceIndex=0;

    /// <summary>
    /// 播放帧.
    /// </summary>
    private int _frameIndex=0;

    /// <summary>
    /// Reset this instance.
    /// </summary>
    private void Reset()
    {
        _isPlaying = false;
        _sequenceIndex=0;
        _frameIndex=0;
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
    _isPlaying = false;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        if(autoPlay)
        Play();
    }

    /// <summary>
    /// Play this instance.
    /// </summary>
    public void Play()
    {
        // Restarts the current sequence from frame 0 without setting the sprite's image; the image
        // changes on the next frame step.
        _isPlaying = true;
        _timeCount = 0;
        _frameIndex=0;
    }

    /// <summary>
    /// Gets the current sequence.
    /// </summary>
    /// <value>The current sequence.</value>
    public FrameSequences.Sequence currentSequence{
        get{
            return sequences[_sequenceIndex];
        }
    }
    
    /// <summary>
    /// Gets the current frame.
    /// </summary>
    /// <value>The current frame.</value>
    public TextureRegion currentFrame{
        get{
            return currentSequence[_frameIndex];
        }
    }

    /// <summary>
    /// 末帧.
    /// </summary>
    public bool isLastFrame{
        get{
            // A missing sequence counts as finished, so Update treats it as the end.
            if(currentSequence == null)
                return true;

            return _frameIndex == currentSequence.frameCount - 1;
        }
    }

    /// <summary>
    /// 到下一帧.
    /// </summary>
    /// <returns>The next frame.</returns>
    public TextureRegion ToNextFrame()
    {
        // Wraps to 0 after the last frame, so a sequence keeps looping while the queue is empty.
        _frameIndex = (_frameIndex+1) % currentSequence.frameCount;
        return currentFrame;
    }

    /// <summary>
    /// Play the specified sequence.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="mode">Mode.</param>
    public void Play(string key,PlayMode mode = PlayMode.Normal)
    {
        _isPlaying = true;
        _timeCount = 0;
        switch(mode)
        {
        case PlayMode.Normal:
            _sequenceIndex=sequences.IndexOf(key);
            _frameIndex=0;
	        break;
        case PlayMode.StopQueue:
            _sequenceIndex=sequences.IndexOf(key);
            _frameIndex=0;
        	_queueList.Clear();
	        break;
        }

        // The first frame is shown at once instead of waiting one frameDuration.
        sprite.SetImageRegion(currentFrame);
    }

    /// <summary>
    /// Plays the queued.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="times">Times.</param>
    public void PlayQueued(string key,int times = 1)
    {
        for(int i = 0;i<times;i++)
        {
            _queueList.Add(key);
        }

        // Only an idle animation starts the first queued key right away; otherwise the keys wait
        // until the current sequence ends. With times 0 and an empty queue, index 0 does not
        // exist.
        if(!_isPlaying)
        {
            Play(_queueList[0]);
            _queueList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Clears the queue.
    /// </summary>
    public void ClearQueue()
    {
        _queueList.Clear();
    }

    /// <summary>
    /// Gets the name of the current sequence.
    /// </summary>
    /// <value>The name of the current sequence.</value>
    public string currentSequenceName{
        get{
            return currentSequence.name;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is playing.
    /// </summary>
    /// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
    public bool isPlaying{
        get{
            return _isPlaying;
        }
    }

    /// <summary>
    /// Stop this instance.
    /// </summary>
    public void Stop()
    {
        _isPlaying = false;
    }

    /// <summary>
    /// Resume this instance if it has already been played.
    /// </summary>
    public void Resume()
    {
        _isPlaying = true;
    }

    
    private void CheckQueueAndPlay()
    {
        if(_queueList.Count > 0)
        {
            Play(_queueList[0]);
            _queueList.RemoveAt(0);
        }
    }

    private void Update()
    {
        if(_isPlaying)
        {
            _timeCount += Time.deltaTime;

            // After each step frameDuration is subtracted instead of resetting the counter to
            // zero, so leftover time carries over. Only one frame is stepped per Update, even
            // after a long frame.
            if(_timeCount > frameDuration)
            {
                bool queuedStarted = false;
                if(isLastFrame)
                {
                    // Starting a queued sequence shows its frame 0 and resets the time, so that
                    // frame is not stepped past below.
                    string endedName = currentSequenceName;
                    queuedStarted = _queueList.Count > 0;
                    CheckQueueAndPlay();
                    if(delegateSequenceEnd != null)
                        delegateSequenceEnd(endedName);
                }
                else{
                    if(delegateSequenceMiddle != null)
                        delegateSequenceMiddle(_frameIndex);
                }

                // Checked again because a handler may have called Stop.
                if(_isPlaying && !queuedStarted)
                {
                    sprite.SetImageRegion(ToNextFrame());

                    _timeCount-=frameDuration;
                }
            }
        }
    }

}
