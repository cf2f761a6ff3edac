/*
 * Turns player input into commands on the GameManager singleton, choosing the handling by the
 * state machine's current state. Update runs every frame. It sends the Escape or Menu key to the
 * GUI back handler and, while input is enabled, reads the mouse and named buttons. LateUpdate
 * reads touches only while input is enabled and touches are in use. In a fight, each finger's
 * start position is kept until that finger lifts, and the length and direction of the slide then
 * pick a jab, body blow, hook or uppercut. Holding the Guard button switches touch reading off
 * until the button is released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;

    protected Vector3 _lastMousePos;
    protected Vector3 _aimDir         = new Vector3( 0.0f, 0.0f, 1.0f );
    protected Vector3 _baseArrowRot;
    protected Vector3 _baseAccelDir   = new Vector3( -1.0f, 0.0f, -1.5f );
    protected Vector3 _accelDir       = new Vector3( -1.0f, 0.0f, 0.0f );
    protected bool    _inputEnabled   = false;
    protected bool    _usingTouches   = true;
    protected bool    _ignoreTouches  = false;
    
    /// <summary>
    /// Keyed by fingerId, holding the boxed Vector2 where that finger touched down during a fight.
    /// An entry is removed when that finger's release is classified.
    /// </summary>
    protected Hashtable _touchPositions = new Hashtable();
    
    // for generator
    protected float _verticalCenter;
    protected float THUMB_PIXEL_SIZE  = 64.0f;
    /// <summary>
    /// Awake replaces this with the squared threshold, so slides can be compared by squared length
    /// without a square root.
    /// </summary>
    protected float _slideLength      = 32.0f;
    public    float _slideSensitivity = 1.0f;
    /// <summary>
    /// Compared with the y part of the unit slide direction, so 0.6 splits directions at about 37
    /// degrees from horizontal.
    /// </summary>
    public    float _uppercutAngle    = 0.6f;
    
    // temporary vars
    protected Vector2 _slideDir       = new Vector2(0.0f, 0.0f);
    
    protected bool    _multiTouched   = false;
    protected bool    _inputEnabledWeeving = true;
    
    public  Vector3 aimDir { get { return _aimDir; } }
    
    public bool inputEnabled {
        get
        {
            return _inputEnabled;
        }

        set
        {
            _inputEnabled = value;
        }
    }

    public bool usingTouches
    {
        get
        {
            return _usingTouches;
        }

        set
        {
            _usingTouches = value;
        }
    }

	// Use this for initialization
	
	private void Awake()
	{
	    instance = this;
		_baseAccelDir.Normalize();
        // Half the larger side of the display resolution divides left jabs from right ones. On
        // 1920 by 1080 it is 960, and only the touch's x is compared with it.
        float maxLen = Mathf.Max( Screen.currentResolution.width, Screen.currentResolution.height );
        _verticalCenter = maxLen * 0.5f;
        // With the defaults, 64 times 1.0 is 64 pixels, squared to 4096, so a finger that moves
        // less than 64 pixels counts as a tap.
        _slideLength = (THUMB_PIXEL_SIZE * _slideSensitivity);
        _slideLength *= _slideLength;
	}
    
    private void Start()
    {
        if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
        {
            _usingTouches = true;
        }
    }

    public void ResetTouches()
    {
        // Forgets every finger start, so a release whose start was not recorded afterwards
        // produces no attack.
        _touchPositions.Clear();
    }
    
    #region GenManage
    protected float _lastAccelWeeving = 0;
    
    /// <summary>
    /// After a won game, the first touch to end in a frame starts the ceremony. The loop breaks so
    /// it fires at most once per frame.
    /// </summary>
    void AnalyzeTouchesInWonGame()
    {
        int touchCount = Input.touchCount;
        if( touchCount == 0 )
            return;
            
        foreach( Touch touch in Input.touches )
        {
            if( touch.phase == TouchPhase.Ended ) 
            {
                GameManager.instance.DoCeremony();
                break;
            }
        }
    }
    
    /// <summary>
    /// Same pattern while waiting: the first ended touch of the frame provokes.
    /// </summary>
    void AnalyzeTouchesInWinning()
    {
        int touchCount = Input.touchCount;
        if( touchCount == 0 )
            return;
            
        foreach( Touch touch in Input.touches )
        {
            if( touch.phase == TouchPhase.Ended ) 
            {
                GameManager.instance.DoProvoke();
                break;
            }
        }
    }    
    
        
    /// <summary>
    /// While the player is in GUARD, touches matter only by their absence: lifting every finger
    /// relaxes. Otherwise, finger starts are recorded and the first finger to end this frame
    /// becomes an attack. Two or more fingers down with no release handled this frame start a
    /// guard.
    /// </summary>
    void AnalyzeTouchesInFighting()
    {
        int touchCount = Input.touchCount;
        
        bool isGuarded = GameManager.instance.player.CheckState(Athlete.StateID.GUARD);
        if( isGuarded )
        {
            if( touchCount == 0 ) 
            {
                GameManager.instance.DoRelax();
            }
        }
        else
        {
    
            if( touchCount != 0 ) 
            {
                bool addGuardOrder = false;
                foreach( Touch touch in Input.touches )
                {
                    if( touch.phase == TouchPhase.Began )
                    {
                        _touchPositions[touch.fingerId] = touch.position;
                    }
                    else if( touch.phase == TouchPhase.Ended && !addGuardOrder)
                    {
                        // The flag is set before the start lookup. If this finger has no recorded
                        // start, the frame gives neither an attack nor a guard, and later ended
                        // touches in the same frame are skipped.
                        addGuardOrder = true;
                        Athlete.NewActionID actionID = Athlete.NewActionID.IDLE;
                        
                        if( !_touchPositions.ContainsKey(touch.fingerId) )
                            continue;
                            
                        object startPos = _touchPositions[touch.fingerId];
                        if( startPos == null ) 
                            continue;

                        _slideDir = Vector2.zero;
                        _slideDir.x = touch.position.x - ((Vector2)startPos ).x;
                        _slideDir.y = touch.position.y - ((Vector2)startPos ).y;
                            
                        
                        // Squared pixel length, matching the squared threshold. A slide of (30,
                        // 40) gives 2500, which is under 4096, so it counts as a tap.
                        float len = _slideDir.SqrMagnitude();
                        
                        if( len < _slideLength ) {  // this is touch
                            // Taps choose the jab by which side of _verticalCenter the release x
                            // lies on.
                            actionID = (touch.position.x < _verticalCenter) 
                                ? Athlete.NewActionID.DO_JAB_L
                                : Athlete.NewActionID.DO_JAB_R
                                ;
                        }
                        else
                        {
                            _slideDir.Normalize();
                            // Slides pointing down past the threshold (y below -0.6 by default)
                            // leave the action IDLE, so no attack is sent.
                            if( _slideDir.y >= -_uppercutAngle )
                            {
                                // Mostly sideways slides give a body blow and upward ones a hook
                                // or uppercut, with the sign of x choosing which. A unit slide of
                                // (0.8, 0.6) is not below 0.6 in y, so it picks DO_HOOK_L.
                                if (Mathf.Abs(_slideDir.y) < _uppercutAngle )
                                {
                                    actionID = (_slideDir.x > 0) 
                                        ? Athlete.NewActionID.BODYBLOW_L 
                                        : Athlete.NewActionID.BODYBLOW_R;
                                }
                                else {
                                    actionID = (_slideDir.x > 0) 
                                            ? Athlete.NewActionID.DO_HOOK_L 
                                            : Athlete.NewActionID.DO_UPPERCUT_R;
                                }
                            }
                        }
                        if( actionID != Athlete.NewActionID.IDLE )
                            GameManager.instance.DoAttack(actionID);
                        
                        _touchPositions.Remove(touch.fingerId);
                    }
				}
				// This runs every frame while two or more fingers stay down and no release was
				// handled. Once the player is in GUARD, the branch above takes over.
				if( 2 <= touchCount && !addGuardOrder ) 
                {
					GameManager.instance.DoGuard();
				}
			}
        }
    }
    #endregion    

    // Update is called once per frame
    void LateUpdate()
    {
        // Touch reading pauses while input is disabled or while the Guard button holds
        // usingTouches off.
        if( !_inputEnabled || !_usingTouches ) return;
        
        GameManager.GameStateID curStateID = (GameManager.GameStateID)GameManager.instance.stateMachine.CurState.ID;
        switch( curStateID )
        {
        case GameManager.GameStateID.TUTORIAL:
        case GameManager.GameStateID.FIGHTING: 
            AnalyzeTouchesInFighting();
            break;
        
        case GameManager.GameStateID.WAITING:
            AnalyzeTouchesInWinning();
            break;
            
        case GameManager.GameStateID.GAME_WIN:
            AnalyzeTouchesInWonGame();
            break;
        default:
            break;
        }
    }
    
    #region keyboard work
    /// <summary>
    /// Mouse and button version of the touch handlers, dispatched on the same game state. At most
    /// one button action is taken per frame, in the order of the else-if chain.
    /// </summary>
    private void AnaylizeKeyboardInputs()
    {
        GameManager.GameStateID curStateID = (GameManager.GameStateID)GameManager.instance.stateMachine.CurState.ID;
        switch( curStateID )
        {
        case GameManager.GameStateID.WAITING:
            if( Input.GetMouseButtonDown(0) )
            {
                GameManager.instance.DoProvoke();
            }
            break;
            
        case GameManager.GameStateID.GAME_WIN:
            if( Input.GetMouseButtonDown(0) )
            {
                GameManager.instance.DoCeremony();
            }
            break;
        
        case GameManager.GameStateID.TUTORIAL:
        case GameManager.GameStateID.FIGHTING:
            if( Input.GetButtonDown("Guard") )
            {
                GameManager.instance.DoGuard();
                // Stops LateUpdate from seeing zero touches during a button guard and relaxing at
                // once.
                usingTouches = false;
            }
            else if( Input.GetButtonUp("Guard") )
            {
                bool isGuarded = GameManager.instance.player.CheckState(Athlete.StateID.GUARD);
                if( isGuarded )
                {
                    GameManager.instance.DoRelax();
                }
                usingTouches = true;
            }
            else if( Input.GetButtonUp("WeevingLeft") )
            {
                GameManager.instance.DoWeaving(false);
            }
            else if( Input.GetButtonUp("WeevingRight") )
            {
                GameManager.instance.DoWeaving(true);
            }
            else if( Input.GetButtonUp("PlayerJab") )
            {
                bool isLeft = Input.GetAxis("PlayerJab") < 0;
                Athlete.NewActionID actionID = (isLeft) ? Athlete.NewActionID.DO_JAB_L : Athlete.NewActionID.DO_JAB_R;
                GameManager.instance.DoAttack(actionID);
            }
            else if( Input.GetButtonUp("PlayerHook") )
            {
                bool isLeft = Input.GetAxis("PlayerHook") < 0;
                Athlete.NewActionID actionID = (isLeft) ? Athlete.NewActionID.BODYBLOW_L : Athlete.NewActionID.BODYBLOW_R;
                GameManager.instance.DoAttack(actionID);
            }
            else if( Input.GetButtonUp("PlayerUppercut") )
            {
                bool isLeft = Input.GetAxis("PlayerUppercut") < 0;
                Athlete.NewActionID actionID = (isLeft) ? Athlete.NewActionID.DO_HOOK_L : Athlete.NewActionID.DO_UPPERCUT_R;
                GameManager.instance.DoAttack(actionID);
            }
            else if( Input.GetButtonUp("PlayerMegaPunch") )
            {
                GameManager.instance.DoMegaPunch();
            }
            break;                    
        }
    }
    #endregion        
    
    #region EventHandler
    // Update is called once per frame
    void Update()
    {
        // The back key is handled even while input is disabled, and it ends the frame's input
        // handling.
        if( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu ))
        {
            GUIEventHandler.instance.OnBackButton();
            return;
        }

        if( !_inputEnabled )
            return;

        AnaylizeKeyboardInputs();
	}
	#endregion

    #region Utility

    public void ResetAimDir()
    {
    }
    
    protected void RotateArrowAndCamera( float rotX, float rotY, Vector3 baseRot )
    {
    }
    #endregion
}
