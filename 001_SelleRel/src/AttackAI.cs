/*
 * Drives a fighter's decisions on a timer. Update waits until Time.time passes _UpdateTime, then
 * carries out a pending weave or post-dodge follow-up recorded in _Todo. Otherwise it rolls a
 * random number against the athlete's aiStats ranges to attack, defend or idle. Each Do* method
 * acts on the athlete and pushes _UpdateTime forward, usually by a random or fixed delay plus the
 * athlete's remaining action time. Callback overrides such as OnHit, OnGetHit, OnDodge and
 * OnTargetAttack react or reschedule between these timed decisions.
 */
using UnityEngine;

public class AttackAI : AI
{
    /// <summary>
    /// Pending intent carried between Update calls. Update acts on WEAVING and DODGE_SUCCESS; other
    /// values fall through to a random decision.
    /// </summary>
    public enum Todo
    {
        NOTHING = 0,
        ATTACK,
        WEAVING,
        COMBO,
        GET_HIT,
        DODGE_SUCCESS,
    }


    protected AttackAI.Todo _Todo = Todo.NOTHING;

    /// <summary>
    /// Returns true when a button was handled. While fighting, a punch's hand comes from the sign
    /// of its axis, with negative meaning left. While waiting, any punch button makes the enemy try
    /// to stand up.
    /// </summary>
    protected bool CheckCustomInput()
    {
        GameManager.GameStateID stateID = (GameManager.GameStateID)GameManager.instance.stateMachine.CurState.ID;
        switch (stateID)
        {
            case GameManager.GameStateID.FIGHTING:
                if (Input.GetButtonDown("EnemyGuard"))                    
                {
                    _athlete.Guard();
                    return true;
                }
                else if (Input.GetButtonUp("EnemyGuard"))
                {
                    _athlete.Relax();
                    return true;
                }
                else if (Input.GetButtonUp("EnemyWeevingLeft"))
                {
                    _athlete.Weaving(true);
                    return true;
                }
                else if (Input.GetButtonUp("EnemyWeevingRight"))
                {
                    _athlete.Weaving(false);
                    return true;
                }
                else if (Input.GetButtonUp("EnemyJab"))
                {
                    float axis = Input.GetAxis("EnemyJab");
                    _athlete.DoAction(axis < 0 ? Athlete.NewActionID.DO_JAB_L : Athlete.NewActionID.DO_JAB_R);
                    return true;
                }
                else if (Input.GetButtonUp("EnemyHook"))
                {
                    float axis = Input.GetAxis("EnemyHook");
                    _athlete.DoAction(axis < 0 ? Athlete.NewActionID.DO_HOOK_L : Athlete.NewActionID.DO_HOOK_R);
                    return true;
                }
                else if (Input.GetButtonUp("EnemyUppercut"))
                {
                    float axis = Input.GetAxis("EnemyUppercut");
                    _athlete.DoAction(axis < 0 ? Athlete.NewActionID.DO_UPPERCUT_L : Athlete.NewActionID.DO_UPPERCUT_R);
                    return true;
                }
                else if (Input.GetButtonUp("EnemyMegaPunch"))
                {
                    _athlete.MegaPunch();
                    return true;
                }
                break;
            case GameManager.GameStateID.WAITING:
                if (    Input.GetButtonUp("EnemyJab") 
                    ||  Input.GetButtonUp("EnemyHook") 
                    ||  Input.GetButtonUp("EnemyUppercut") )
                {
                    GameManager.instance.TryToStandUp(GameManager.instance.enemy);
                    return true;
                }
                break;
        }
        return false;
    }

    public override void Update()
    {
        if (!_enabled)
        {
            return;
        }

		if( _athlete.down )
		{
			return;
		}

        if (Time.time < _UpdateTime)
        {
            return;
        }

        // A guard set by DoGuard lasts only until the next timed decision, which drops it before
        // choosing again.
        if (_athlete.CheckState(Athlete.StateID.GUARD))
        {
            _athlete.Relax(true);
            _UpdateTime = Time.time + updateInterval;
        }

        switch (_Todo)
        {
            case Todo.WEAVING:
                DoWeaving();
                break;
            case Todo.DODGE_SUCCESS:
                RandomActionAfterDodge();
                break;
            default:
            {
                // If the roll falls in none of the three ranges, only the delay is set, and the
                // next roll comes after updateInterval.
                int r = CommonAction.RandomValue(0, 100);
                AttackAIStats aiStats = athlete.aiStats;
                AIStatsDefault pattern = aiStats._Default;
                _UpdateTime = Time.time + updateInterval;
                {
                    if (pattern._Attack.Contains(r))
                    {
                        DoAttack();
                        return;
                    }
                    if (pattern._Defend.Contains(r))
                    {
                        DoDefend();
                        return;
                    }
                    if ( pattern._Idle.Contains(r))
                    {
                        DoIdle();
                        return;
                    }
                }
            }
            break;
        }
    }

    public override void OnAttack()
    {
        if (!_enabled)
        {
            return;
        }
        _UpdateTime = Time.time + athlete.GetLeftTime();
    }

    /// <summary>
    /// Rolls against the attack-success ranges to follow up with a single attack or a combo, unless
    /// a mega punch is active. A roll in neither range leaves the schedule unchanged.
    /// </summary>
    public override void OnHit()
    {
        if (!_enabled)
        {
            return;
        }

        int r = CommonAction.RandomValue(0, 100);
        AttackAIStats aiStats = athlete.aiStats;
        if (athlete.megaPunch)
        {
            return;
        }
        if (aiStats._AttackSuccess._Attack.Contains( r ) )
        {
            DoAttack();
        }
        else if (aiStats._AttackSuccess._Combo.Contains(r))
        {
            DoComboAttack();
        }
    }

    /// <summary>
    /// Same decision as the default branch of Update, using whatever pattern the caller passes.
    /// </summary>
    public void ProcDefaultPattern( AIStatsDefault pattern )
    {
        int r = CommonAction.RandomValue(0, 100);
        _UpdateTime = Time.time + updateInterval;
        {
            if (pattern._Attack.Contains(r))
            {
                DoAttack();
                return;
            }
            if (pattern._Defend.Contains(r) )
            {
                DoDefend();
                return;
            }
            if (pattern._Idle.Contains(r))
            {
                DoIdle();
                return;
            }
        }
    }

    public override void OnGetHit()
    {
        if (!_enabled)
        {
            return;
        }
        ProcDefaultPattern( athlete.aiStats._GetHit );
    }

    /// <summary>
    /// Unlike the other callbacks, this runs even when disabled; it relaxes the athlete and clears
    /// any pending weave.
    /// </summary>
    public override void OnGurad()
    {
        athlete.Relax();
        _UpdateTime = Time.time + updateInterval;
        _Todo = Todo.NOTHING;
    }

    /// <summary>
    /// Reacts only while a weave is pending. It moves the weave to half the weaving duration before
    /// the opponent's blow lands: hit time 10.0 and weaving time 0.4 give 9.8. If that moment has
    /// passed, it weaves at once.
    /// </summary>
    public override void OnTargetAttack()
    {
        if (!_enabled)
        {
            return;
        }
        if (_Todo != Todo.WEAVING)
        {
            return;
        }
        Athlete target = GameManager.instance.GetOpponent(_athlete);
        float targetHitTime = target.GetHitTime();
        float weavingTime = _athlete.GetWeavingTime();

        _UpdateTime = targetHitTime - weavingTime * 0.5f;
        if (_UpdateTime < Time.time)
        {
            DoWeaving();
        }
    }

    /// <summary>
    /// Clears the dodge state first so that Update returns to random decisions. A roll in neither
    /// range just waits another interval.
    /// </summary>
    public void RandomActionAfterDodge()
    {
        _Todo = Todo.NOTHING;
        int r = CommonAction.RandomValue(0, 100);
        AttackAIStats aiStats = athlete.aiStats;
        if (aiStats._WeevingSuccess._Attack.Contains(r))
        {
            DoAttack(); 
        }
        else if (aiStats._WeevingSuccess._Special.Contains(r))
        {
            DoSpecial();
        }
        else
        {
            RefreshUpdateTime();
        }
    }

    /// <summary>
    /// Update runs the follow-up through RandomActionAfterDodge once _UpdateInterval has passed.
    /// </summary>
    public override void OnDodge()
    {
        if (!_enabled)
        {
            return;
        }
        _Todo = Todo.DODGE_SUCCESS;
        _UpdateTime = Time.time + _UpdateInterval;
    }

    protected void DoDefend()
    {
        int r = CommonAction.RandomValue(0, 100);
        AttackAIStats aiStats = athlete.aiStats;
        if ( aiStats.defendPreference.guard.Contains(r))
        {
            DoGuard();
        }
        else if(aiStats.defendPreference.weeving.Contains(r))
        {
            DoReadyWeeving();
        }
        else
        {
            DoNothing();
        }
    }
    /// <summary>
    /// Uses the first miss action listed by the opponent's current attack, falling back to
    /// WEAVING_L. If the athlete is not in the WEEVING state after the action call, the weaving
    /// time is added to the wait.
    /// </summary>
    protected void DoWeaving()
    {
        Athlete opponent = GameManager.instance.GetOpponent(athlete);
        Athlete.NewActionID attActionID = Athlete.NewActionID.WEAVING_L;
        if ( opponent.curAttack != null )
        {
            Athlete.NewActionID[] actionMiss = opponent.curAttack._Miss;
            if (actionMiss != null && 0 < actionMiss.Length)
            {
                attActionID = actionMiss[0];
            }
        }

        athlete.ResetReservedActions();
        athlete.DoAction(attActionID);
        _Todo = Todo.NOTHING;
        _UpdateTime = Time.time + athlete.GetLeftTime();

        if ( !athlete.CheckState( Athlete.StateID.WEEVING ))
        {
            _UpdateTime += athlete.GetWeavingTime();
        }
    }
    /// <summary>
    /// Returns LEFT when RandomValue(0, 1) yields 0.
    /// </summary>
    protected Athlete.SideType RandomSide()
    {
        return (CommonAction.RandomValue( 0, 1 ) == 0 ) ? Athlete.SideType.LEFT : Athlete.SideType.RIGHT;
    }
    protected void RefreshUpdateTime()
    {
        _UpdateTime = Time.time + _UpdateInterval;
    }

    protected void DoIdle()
    {
        athlete.Relax();
        TimeRange  idleTimeRange = athlete.aiStats.idleTimeRange;
        // Random.Range with float arguments can return either end of the range.
        _UpdateTime = Time.time + UnityEngine.Random.Range( idleTimeRange.Begin, idleTimeRange.End ) + athlete.GetLeftTime() ;
        _Todo = Todo.NOTHING;
    }
    /// <summary>
    /// Only arms a weave. It fires from Update when this wait ends, unless OnTargetAttack
    /// reschedules it first.
    /// </summary>
    protected void DoReadyWeeving()
    {
        _Todo = Todo.WEAVING;
        TimeRange weavingTimeRange = athlete.aiStats.weavingTimeRange;
        _UpdateTime = Time.time + UnityEngine.Random.Range( weavingTimeRange.Begin, weavingTimeRange.End ) + athlete.GetLeftTime();
    }
    protected void DoGuard()
    {
        athlete.ResetReservedActions();
        athlete.Guard();
        TimeRange guardTimeRange = athlete.aiStats.guardTimeRange;
        _UpdateTime = Time.time + UnityEngine.Random.Range( guardTimeRange.Begin, guardTimeRange.End ) + athlete.GetLeftTime();
        _Todo = Todo.NOTHING;
    }
    protected void DoNothing()
    {
        _UpdateTime = Time.time + updateInterval + athlete.GetLeftTime();
        _Todo = Todo.NOTHING;
    }

    /// <summary>
    /// Picks the hand with RandomSide, then the punch from one roll: above _Hook gives an uppercut,
    /// above _Jab gives a hook, otherwise a jab. With _Jab 40 and _Hook 80, rolls of 30, 60 and 90
    /// give jab, hook and uppercut.
    /// </summary>
    protected void DoAttack()
    {
        int r = CommonAction.RandomValue(0, 100);
        AttackPreference preference = athlete.aiStats.attackPreference;
        bool isLeft = (RandomSide() == Athlete.SideType.LEFT);
        Athlete.NewActionID attActionID = (isLeft?Athlete.NewActionID.DO_JAB_L:Athlete.NewActionID.DO_JAB_R);
        if (r > preference._Hook)
        {
            attActionID = (isLeft ? Athlete.NewActionID.DO_UPPERCUT_L : Athlete.NewActionID.DO_UPPERCUT_R);
        }
        else if (r > preference._Jab)
        {
            attActionID = (isLeft ? Athlete.NewActionID.DO_HOOK_L : Athlete.NewActionID.DO_HOOK_R);
        }

        athlete.ResetReservedActions();
        athlete.DoAction(attActionID);

        _Todo = Todo.NOTHING;
        _UpdateTime = Time.time + athlete.GetLeftTime();
    }

    /// <summary>
    /// On success, the next decision waits for the combo's cancel time plus updateInterval. The
    /// cancel time is used as an absolute time, without adding Time.time.
    /// </summary>
    protected void DoComboAttack()
    {
        if (athlete.ComboAttack())
        {
            _UpdateTime = athlete.GetCancelTime() + updateInterval;            
        }
        else
        {
            _UpdateTime = Time.time + updateInterval;            
        }        

        _Todo = Todo.NOTHING;
    }

    /// <summary>
    /// Mega punch, reached from RandomActionAfterDodge.
    /// </summary>
    protected void DoSpecial()
    {
        athlete.MegaPunch();
        _Todo = Todo.NOTHING;
        _UpdateTime = Time.time + updateInterval;
    }
}
