/// <summary>
/// Base class for an opponent controller: it holds the controlled athlete and its enemy, an enabled
/// flag and an update interval that defaults to 0.1. Update and the event hooks for dodging,
/// hitting, guarding, getting hit, attacking and the target attacking are empty virtual methods
/// that subclasses override.
/// </summary>
public class AI
{
    protected Athlete _athlete;

    protected Athlete _enemy;

    protected bool _enabled;

    protected float _UpdateTime;

    protected float _UpdateInterval = 0.1f;

	public AI()
	{}
	
	
	public Athlete athlete
	{
		get
		{
			return _athlete;
		}
		set
		{
			_athlete = value;
		}
	}

    public Athlete enemy
    {
        get
        {
            return _enemy;
        }
        set
        {
            _enemy = value;
        }
    }
    

    public bool enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            _enabled = value;
        }
    }

    public float updateInterval
    {
        get
        {
            return _UpdateInterval;
        }
        set
        {
            _UpdateInterval = value;
        }
    }

	// common
	public virtual void Update()
	{}

	// events
	public virtual void OnDodge()
	{}
	
	public virtual void OnHit()
	{}
	
	public virtual void OnGurad()
	{}
	
	public virtual void OnGetHit()
	{}
	
	public virtual void OnAttack()
	{}

	public virtual void OnTargetAttack()
	{}
}
