/*
 * Runs the player's knockdown as a tapping game: each finished touch adds to a recovery gauge that
 * drains between taps, and reaching _success stands the player up, while ten seconds without that
 * ends the game. Entry resets the counters, derives the per-tap gain from the player's HP and
 * mental upgrade, moves the _culling layers from the main camera to an effect camera when one is
 * configured, and moves the down panel over the VS panel. OnLeaveState undoes the camera and panel
 * changes and applies down damage against the HP saved on entry.
 */
using UnityEngine;

public class KnockOutState : GameState {	
	
	protected float _enterTime = 0.0f;
	protected float _leaveTime = 0.0f;
	protected float _lastUpdatedTime = 0.0f;	
	protected GameObject _countEffect = null;	
	/// <summary>
	/// Recovery gauge, held in 0..1 by UpdateInput and UpdateDecrease; the player stands up once it
	/// reaches _success.
	/// </summary>
	protected float _current = 0.0f;
	/// <summary>
	/// UpdateDecrease reads the decrease curve at the seconds since this time, so the drain rate
	/// depends on how long ago the last tap was.
	/// </summary>
	protected float _lastInputTime = 0.0f;
	
	protected Camera _camera = null;
	protected Vector3 _backupPos = new Vector3(0, 0, 0);
	protected GameObject _percentEffect = null;
	protected SpriteTextHelper _textPercent = null;
	
	/// <summary>
	/// Player HP at entry, the start value passed to ProcCountDown and ProcDownDamage.
	/// </summary>
	protected float _hp = 0.0f;
	
	protected int _count = 1;
	/// <summary>
	/// Overwritten on entry from CalcRecoveryIncrease; at 0.1, ten taps fill the gauge from empty
	/// if nothing drains.
	/// </summary>
	protected float _increase = 0.1f; // by touch
	protected float _success = 1.0f;	
	/// <summary>
	/// Layer bit mask taken off the main camera on entry and put back on leave.
	/// </summary>
	protected int _culling = 1;		
	protected float _offsetZ = 100.0f;
	
	public KnockOutState(int ID) : base(ID) {}
	
	protected void Reset()
	{
		_lastUpdatedTime = 0.0f;
		_count = 1;
		_current = 0.0f;
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();

		Reset();		
		InputManager.instance.inputEnabled = true;
		
		_enterTime = Time.time;
		_leaveTime = _enterTime + 10;
		
		// Reset zeroed the last tick time, so this shows the first count on entry unless the game
		// clock is under one second.
		UpdateDownCount();
		
		_hp = GameManager.instance.player.curHP;

		var athlete = GameManager.instance.player;
		AnimationCurve increaseCurve = Constants.instance._DownSystem._IncreaseCurve;
		int mental = athlete.upgrades.GetValue(StatUpgradeInfo.Type.MENTAL);
		_increase = GameEventHandler.CalcRecoveryIncrease(increaseCurve, athlete.curHP, athlete.maxHP, mental);
		CreateRecoveryPercentEffect();
		UpdatePercent();

		GameManager.instance.enemy.PlayAnim("Waiting");

		if (Constants.instance._effectCamera)
		{
			Camera camera 
				= (Camera)Constants.instance._effectCamera.GetComponent(typeof(Camera));
			if (camera)
			{	// 보이지 않던 effect 를 보이게 만드는 것						
				Camera.mainCamera.cullingMask &= ~_culling; // OFF main culling		
				
				camera.enabled = true;
				_camera = camera;	

				UpdateCameraBuffer();
			}
		}
		
		UIPanelManager.instance.BringIn(GUIEventHandler.instance._InGameDown.mainPanel);

		Transform panelDown = GUIEventHandler.instance._InGameDown.mainPanel.transform;
		Transform panelVS = GUIEventHandler.instance._InGameVS.mainPanel.transform;
		_backupPos = panelDown.position;
		panelDown.position = panelVS.position;
		
		GUIEventHandler.instance._InGameDown.stunOverlay1.localPosition = new Vector3(0, 1, 0);
		GUIEventHandler.instance._InGameDown.stunOverlay2.localPosition = new Vector3(0, 1, 0);
	}
	
	public override void OnLeaveState()
	{
		Camera.mainCamera.cullingMask |= _culling;

		GameManager.instance.curGameMode.ShowHideUI();
		
		Transform panelDown = GUIEventHandler.instance._InGameDown.mainPanel.transform;
		// The down panel goes back to the place saved on entry; the VS panel never moved.
		panelDown.position = _backupPos;
		
		GameManager.instance.enemy.Relax(true);
		
		if (_camera)
		{
			_camera.enabled = false; // 효과 OFF
		}
		
		if (_percentEffect)
		{
			CommonAction.SafeDestroy(_percentEffect);
			_textPercent = null;
		}
		
		Athlete player = GameManager.instance.player;
		player.ProcDownDamage(_hp);
		CommonAction.SafeDestroy(_countEffect);
		_countEffect = null;
	}
	
	protected void CreateCountEffect()
	{
		GameObject prefab = Constants.instance._EffectInGame._CountDown;
		if (null == prefab)
		{
			return;
		}
		
		_countEffect = CommonAction.CreateGameObjectAndAttach(prefab, Constants.instance.guiCamera);
		if (null == _countEffect)
		{
			return;
		}

		Vector3 pos = _countEffect.transform.localPosition;
		pos.z += _offsetZ;
		_countEffect.transform.localPosition = pos;
		
		string countText = _count.ToString();        
        foreach (SpriteText text in _countEffect.GetComponentsInChildren<SpriteText>())
			text.Text = countText;
	}
	
	/// <summary>
	/// The effect is built only if absent; without a prefab the text helper stays null, which makes
	/// UpdatePercent do nothing.
	/// </summary>
	protected void CreateRecoveryPercentEffect()
	{
		if (null == _percentEffect)
		{
			GameObject recoveryPercent = Constants.instance._EffectInGame._RecoveryPercent;
			if (recoveryPercent)
			{
				_percentEffect = CommonAction.CreateGameObjectAndAttach(recoveryPercent, Constants.instance.guiCamera);
				
				Vector3 pos = _percentEffect.transform.localPosition;
				pos.z += _offsetZ;
				_percentEffect.transform.localPosition = pos;
			}
		}
		
		if (null != _percentEffect)
		{
			_textPercent = _percentEffect.GetComponentInChildren<SpriteTextHelper>();
		}
	}
	
	public override void Update()
	{
		// The timeout is checked before any gauge work, so taps in the final frame can't save the
		// player.
		if (Time.time >= _leaveTime)
		{
			GameManager.instance.StateInput(GameManager.GameStateID.GAME_OVER);
			GameManager.instance.OnKnockOut(GameManager.instance.player);
			return;
		}
		
		UpdateCameraBuffer();
		UpdateDownCount();
		UpdateInput();
		UpdateDecrease();
		UpdatePercent();
		
		GameManager.instance.ProcCountDown(GameManager.instance.player, Time.time - _enterTime, _hp);
		if (_current >= _success)
		{
			GameManager.instance.DoStandUp();
			return;
		}
		
		UpdateRenderOffset();
	}
	
	/// <summary>
	/// At most once per second it shows the current number and then advances it, capped at 10:
	/// entry shows 1, a second later 2, and 10 from about nine seconds in.
	/// </summary>
	protected void UpdateDownCount()
	{
		if (Time.time - _lastUpdatedTime < 1.0f)
		{
			return;
		}
		
		CreateCountEffect();
		
		_lastUpdatedTime = Time.time;
		_count = Mathf.Clamp(_count + 1, 1, 10);
	}

	protected void UpdateCameraBuffer()
	{
		if (null == _camera)
		{
			return;
		}
		
		_camera.transform.position = Camera.mainCamera.transform.position;
		_camera.transform.rotation = Camera.mainCamera.transform.rotation;
		_camera.Render();
	}
	
	/// <summary>
	/// Only touches that ended this frame count, so a held finger counts once; example: _increase
	/// 0.1, _current 0.85 and two lifts give min(1, 1.05) = 1.
	/// </summary>
	protected void UpdateInput()
	{
		int touchCount = 0;
		for (int i = 0; i < UnityEngine.Input.touchCount; i++)
		{
			if (UnityEngine.Input.GetTouch(i).phase == TouchPhase.Ended)
			{
				touchCount++;
			}
		}
		
		if (0 == touchCount)
		{
			return;
		}
		
		_current = Mathf.Min(1.0f, _current + _increase*touchCount);
		_lastInputTime = Time.time;
	}
	
	/// <summary>
	/// Example: if the curve gives 0.5 two seconds after the last tap, a 0.02 s frame lowers the
	/// gauge by 0.01, never below 0.
	/// </summary>
	protected void UpdateDecrease()
	{	// decreases while no touch comes in
		float duration = Time.time - _lastInputTime;
		
		AnimationCurve decreaseCurve = Constants.instance._DownSystem._DecreaseCurve;
		float variation = decreaseCurve.Evaluate(duration);
		_current = Mathf.Max(0.0f, _current - Time.deltaTime*variation);
	}
	
	/// <summary>
	/// The two overlays shift by opposite x amounts read from the render curve at the gauge
	/// fraction.
	/// </summary>
	protected void UpdateRenderOffset()
	{
		AnimationCurve renderCurve = Constants.instance._DownSystem._RenderCurve;		
		float offsetX = renderCurve.Evaluate(_current/_success);
		GUIEventHandler.instance._InGameDown.stunOverlay1.localPosition = new Vector3(offsetX, 1, 0);
		GUIEventHandler.instance._InGameDown.stunOverlay2.localPosition = new Vector3(-offsetX, 1, 0); 
	}
	
	protected void UpdatePercent()
	{
		if (null == _textPercent)
		{
			return;
		}
		// Rounds down to a whole percent: 0.857 shows as 85.
		string percentText = Mathf.FloorToInt(_current*100).ToString();
		_textPercent.Refresh(percentText);
	}
}
