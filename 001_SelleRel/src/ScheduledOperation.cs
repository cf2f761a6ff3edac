/*
 * Small operations for Scheduler. Each overrides Do, and the period operations also override
 * OnEnd, to switch the game state once, call a function at intervals, or move a progress bar or
 * TextMesh from a start value by a delta scaled by the inherited _t while a looping sound plays.
 * ChangeGameState remembers the state current at its construction and acts only if that state
 * still holds.
 */
using UnityEngine;

// GameManager표준 스케쥴링의 리셋을 타지 않기 위한 루틴입니다. 씬이 리셋되더라도 목적에 사용될 수 있습니다.
public class ScheduledOperation
{
}

// 아주 간단한 스테이트 전환의 구현에 사용합니다.
public class ChangeGameState : Scheduler.IOperation
{
    public ChangeGameState(GameManager.GameStateID stateID)
    {
        // Capturing the state at construction lets Do drop the request if anything else changed
        // the state in between.
        _oldStateID = GameManager.instance.curStateID;
        _gameStateID = stateID;
    }

    public override void Do()
    {
        if(GameManager.instance.curStateID == _oldStateID)
        {
            GameManager.instance.StateInput(_gameStateID);
        }
    }

    protected GameManager.GameStateID _oldStateID;
    protected GameManager.GameStateID _gameStateID;
}

// 주기적으로 함수를 호출해주는 루틴입니다.
public class PeriodicFuncCall : Scheduler.IPeriodOperation
{
    public delegate void Callback();
    
    public PeriodicFuncCall(float callPeriod, Callback callbackFunc)
    {
        _callPeriod = callPeriod;
        _callbackFunc = callbackFunc;
    }

    public override void Do()
    {
        // _lastCallTime starts at 0, so the first Do fires as soon as Time.time has reached the
        // period; after that, calls are at least _callPeriod apart.
        if (Time.time - _lastCallTime >= _callPeriod)
        {
            _callbackFunc();
            _lastCallTime = Time.time;
        }
    }
    
    protected Callback _callbackFunc;
    protected float _callPeriod;
    protected float _lastCallTime;
}

// UI프로그레스바에 값을 지정해주기 위한 간단한 루틴입니다. value를 조정하면서 사운도도 끝나도록 돕습니다.
public class SetProgressBarValue : Scheduler.IPeriodOperation
{
    public SetProgressBarValue(UIProgressBar progressBar, float startValue, float deltaValue, int soundChannel, int soundIndex)
    {
        _progressBar = progressBar;
        _startValue = startValue;
        _deltaValue = deltaValue;

        _soundChannel = soundChannel;
        _soundIndex = soundIndex;
        _bSoundPlaying = false;
    }

    public override void Do()
    {
        // E.g. start 0.2, delta 0.5 and _t 0.4 set the bar to 0.4.
        _progressBar.Value = _startValue + _deltaValue * _t;

        // The sound starts on the first Do only; a negative soundIndex disables sound.
        if(!_bSoundPlaying && _soundIndex >= 0)
        {
            SoundManager.instance.PlaySound(_soundChannel, _soundIndex, true);
            _bSoundPlaying = true;
        }
    }

    public override void OnEnd()
    {
        // The channel is stopped only if this operation started a sound on it.
        if(_bSoundPlaying && _soundIndex >= 0)
        {
            SoundManager.instance.StopSound(_soundChannel);
        }
    }

    protected UIProgressBar _progressBar;
    protected float _startValue;
    protected float _deltaValue;

    protected int _soundChannel;
    protected int _soundIndex = -1;
    protected bool _bSoundPlaying;
}

// TextMesh에 값 변경을 표시해 줍니다. 사운드도 값에 맞춰서 끝나도록 재생됩니다.
public class SetTextMeshValue : Scheduler.IPeriodOperation
{
    public SetTextMeshValue(TextMesh txtMesh, int startValue, int deltaValue, int soundChannel, int soundIndex)
    {
        _textMesh = txtMesh;
        _startValue = startValue;
        _deltaValue = deltaValue;

        _soundChannel = soundChannel;
        _soundIndex = soundIndex;
        _bSoundPlaying = false;
    }

    public override void Do()
    {
        // Text updates are throttled to one every 0.05 seconds, and the int cast truncates; e.g.
        // start 100, delta 50 and _t 0.33 show 116.
        if (Time.time - _lastApplyTime > 0.05f)
        {
            _textMesh.text = (_startValue + (int)(_deltaValue * _t)).ToString();

            if (!_bSoundPlaying && _soundIndex >= 0)
            {
                SoundManager.instance.PlaySound(_soundChannel, _soundIndex, true);
                _bSoundPlaying = true;
            }

            _lastApplyTime = Time.time;
        }
    }

    public override void OnEnd()
    {
        // Writes the exact final value, since throttling and truncation may have left the last
        // shown number short.
        _textMesh.text = (_startValue + _deltaValue).ToString();

        if (_bSoundPlaying && _soundIndex >= 0)
        {
            SoundManager.instance.StopSound(_soundChannel);
        }
    }

    protected TextMesh _textMesh;
    protected int _startValue;
    protected int _deltaValue;

    protected int _soundChannel;
    protected int _soundIndex = -1;
    protected bool _bSoundPlaying;

    protected float _lastApplyTime;
}
