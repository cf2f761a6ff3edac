/*
 * Moves one spectator object up and down between two heights, leg after leg. SetAnim stores the
 * bounds, tween types and leg duration, then starts the first leg. Each Update either places the
 * object on the current tween or, once the leg's time runs out, flips direction and starts the
 * next leg from wherever the object stands.
 */
using UnityEngine;

public class Audience
{
    public Audience(GameObject gameObj)
    {
        _gameObj    = gameObj;
        _TM         = gameObj.transform;
    }

    public GameObject gameObj
    {
        get
        {
            return _gameObj;
        }
    }

    public Transform TM
    {
        get
        {
            return _TM;
        }
    }

    public float orgY
    {
        set
        {
            _orgY = value;
        }
        get
        {
            return _orgY;
        }
    }

    public void Update()
    {
        float elapsedTime = Time.time - _animStartTime;
        // Normalized progress: with a 0.4 s leg, 0.2 s after the start this is 0.5.
        float currentTime = elapsedTime / _animDuration;
        if (currentTime > 1.0f)
        {
            // The frame that finishes a leg moves nothing; motion resumes on the next frame from
            // the new start height.
            _isUp = !_isUp;
            StartAnim();
        }
        else
        {
            Vector3 pos = _TM.position;
            pos.y = MotionTweener.TweenMotion(_curTweenType, currentTime, _startY, _deltaY, _animDuration);
            _TM.position = pos;
        }
    }

    public void SetAnim(float minY, float maxY, int upTweenType, int downTweenType, float animDuration)
    {
        _minY = minY;
        _maxY = maxY;
        _upTweenType = upTweenType;
        _downTweenType = downTweenType;
        _animDuration = animDuration;

        StartAnim();
    }

    protected void StartAnim()
    {
        // Start and distance come from the current height, so each leg ends at its bound: from y
        // 0.11 toward a 0.165 top, delta is 0.055.
        _startY = _TM.position.y;
        if (_isUp)
        {
            _deltaY = _maxY - _startY;
            _curTweenType = _upTweenType;
        }
        else
        {
            _deltaY = _minY - _startY;
            _curTweenType = _downTweenType;
        }
        _animStartTime = Time.time;
    }

    protected GameObject                    _gameObj;
    protected Transform                     _TM;
    protected float                         _orgY;
    protected float                         _minY;
    protected float                         _maxY;
    protected int                           _upTweenType;
    protected int                           _downTweenType;
    protected float                         _animDuration;
    protected float                         _startY;
    protected float                         _deltaY;
    protected int                           _curTweenType;
    protected float                         _animStartTime;
    protected bool                          _isUp = true;
}
