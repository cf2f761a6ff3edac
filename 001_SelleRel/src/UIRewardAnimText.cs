/*
 * Counts a reward of type _type up from 0 in every child TextMesh and SpriteText after _delayTime,
 * ending at the boosted value that the game mode reports. The length is _animParam seconds for
 * BY_TIME or the value divided by _animParam per second for BY_VALUE, capped at _maxDuration
 * either way. The boost, boosted minus unboosted, is shown in brackets before the money unit. Once
 * the end time passes, it stops the scoring sound, calls methodToInvoke on GUIEventHandler and
 * disables itself.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Reward AnimText")]
public class UIRewardAnimText : MonoBehaviour
{
	public enum eAnimationType { BY_VALUE, BY_TIME }
	
	public eRewardType _type;
	public eAnimationType _animType;
	public float _animParam;
	public float _delayTime=0.0f;
	
	public string methodToInvoke;

	protected SpriteText [] sprites=null;
	protected TextMesh [] meshes=null;
	
	protected float _duration=0.0f;
	protected float _beginTime=float.MaxValue;
	protected float _endTime=float.MaxValue;
	
	protected bool _initialized=false;
	protected bool _started=false;
	
	protected int _startValue=0;
	protected int _deltaValue=0;
	protected int _boostValue=0;
	
	public float _maxDuration=1.0f;
	
	void Awake(){
		if(null==gameObject) { return; }
		meshes=gameObject.GetComponentsInChildren<TextMesh>();
		sprites=gameObject.GetComponentsInChildren<SpriteText>();
	}
	
	void Start() {
		if(_initialized) { return; }
		
		_deltaValue=GameManager.instance.curGameMode.GetRewardValue(_type, true);
		// With 150 boosted and 100 plain, _boostValue is 50 and the final text reads "150(+50)"
		// before the unit.
		_boostValue=_deltaValue-GameManager.instance.curGameMode.GetRewardValue(_type, false);
		
		// A zero reward writes 0 at once and has zero length, so it finishes right after the delay
		// with no sound.
		if(0==_deltaValue) { 
			_duration=0.0f;
			UpdateTexts(0);
		}
		else {
			switch(_animType) {
			case eAnimationType.BY_TIME:
				_duration=Mathf.Min(_animParam, _maxDuration);
				break;
				
			case eAnimationType.BY_VALUE:
				// BY_VALUE at 100 per second turns 250 into 2.5s before the cap.
				_duration=Mathf.Min(Mathf.Abs(_deltaValue)/_animParam, _maxDuration);
				break;
			}
		}
		
		_beginTime=Time.time+_delayTime;
		_endTime=_beginTime+_duration;
		
		_initialized=true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time < _beginTime) { return; }
		if(!_started && Time.time > _beginTime) {
			OnStart();
		}
		
		UpdateTexts();
		
		if(Time.time > _endTime) {
			OnFinish();
		}
	}
	void UpdateTexts()
	{
		if(0==_deltaValue) { return; }
		
		float t=Mathf.Clamp01((Time.time-_beginTime)/(_endTime-_beginTime));
		// The cast truncates, so the full value shows only when t reaches 1.
		int curValue=_startValue+(int)(_deltaValue*t);
		UpdateTexts(curValue);
	}
	void UpdateTexts(int curValue)
	{
		string str=GetValueString(curValue);
		foreach(TextMesh mesh in meshes) {
			mesh.text=str;
		}
		foreach(SpriteText sprite in sprites) {
			sprite.Text=str;
		}
	}
	
	void OnStart()
	{
		if(0!=_deltaValue) {
			SoundManager.instance.PlaySound(SoundManager.SCORING_SOUND_NAME);
		}
		_started=true;
	}
	void OnFinish()
	{
		SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
		InvokeScriptMethod();
		this.enabled=false;
	}
	
	string GetValueString(int current)
	{
		string unitText=StringTable.instance.GetItem(StringTable.StringId.Common_GameMoneyName);
		if (0 < _boostValue)
		{
			return string.Format("{0}(+{1}) {2}", current, _boostValue, unitText);
		}
		return string.Format("{0} {1}", current, unitText);
	}

	protected void InvokeScriptMethod () {
		if(null==GUIEventHandler.instance || null==methodToInvoke || 0==methodToInvoke.Length) {
			return;
		}
		GUIEventHandler.instance.Invoke(methodToInvoke, 0.0f);
	}

}
