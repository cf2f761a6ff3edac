/*
 * Places the camera behind the player, facing the enemy, each LateUpdate, after the fighters have
 * moved. It can also jitter the camera for a set time. The static instance is set in Awake, and
 * the whole update is skipped while the game is paused. Shake only stores a duration and a range;
 * UpdateShake counts the duration down each frame and re-rolls the offset.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	protected bool _followToPlayer = false;
	public static GameCamera instance;

	public	float	_distFromPlayer;
	public	float	_xOffsetFromPlayer;
	public	float	_xOffsetPos;
	public	float	_heightFromPlayer;
	public float	_RotateAngleX = 7.9999830f;
	public float	_RotateAngleZ = 0.9852017f;

	protected Transform	_TM;

	protected Vector3	_targetStart;
	protected Vector3	_targetDest;
	protected bool		_lookTo = false;
	protected float		_beginTime = float.MaxValue;
	protected float		_endTime = float.MaxValue;
	protected float		_duration;

	protected float		_ShakeTime;
	protected float		_ShakeRange = 1.0f;
	protected Vector3	_ShakedPos;

	public Transform TM
	{
		get
		{
			return _TM;
		}
	}


	public bool	followToPlayer	{	get { return _followToPlayer;}	set { _followToPlayer = value;	}	}

	void Awake()
	{
		instance = this;

		_TM = transform;
	}


	void	LateUpdate()
	{
		if (null != GameManager.instance && GameManager.instance.paused)
		{
			return;
		}


		if (_followToPlayer)
		{
			// Following needs GameManager.instance, with both the player and the enemy assigned.
			Athlete	player = GameManager.instance.player;
			Athlete	enemy = GameManager.instance.enemy;

			Vector3	ppos = player.TM.position;
			Vector3 epos = enemy.TM.position;

			// The cross product of the facing and up gives a horizontal vector perpendicular to
			// where the player faces.
			Vector3 side = Vector3.Cross(player.vDir, Vector3.up);
			// The aim line starts from a point shifted sideways from the player by
			// _xOffsetFromPlayer.
			Vector3 toEnemy = (epos - (ppos - side * _xOffsetFromPlayer));
			// The vertical component is dropped before normalising, so the horizontal length is 1
			// even when the fighters differ in height.
			toEnemy.y = 0.0f;
			toEnemy.Normalize();

			// The camera is pulled back along the aim line by _distFromPlayer and shifted sideways
			// by _xOffsetPos. Its height is then fixed relative to the player.
			Vector3 cameraPos = ppos - toEnemy * _distFromPlayer;
			cameraPos -= side * _xOffsetPos;

			cameraPos.y = ppos.y + _heightFromPlayer;

			_TM.position = cameraPos;


			// Only the yaw from +Z to the aim line is kept. SetRotate adds the fixed pitch and
			// roll.
			Quaternion q = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, 1.0f), toEnemy);
			SetRotate(q.eulerAngles.y);
		}

		// Shake jitter is added on top of the follow position; with following off the last frame's
		// jitter is taken off first, so the camera shakes about where it stood.
		if (_ShakeTime != 0.0f)
		{
			UpdateShake();
		}
	}

	/// <summary>
	/// Time is in seconds and counted down with Time.deltaTime. Calling again restarts the shake
	/// with the new values.
	/// </summary>
	public void	Shake(float time, float range)
	{
		_ShakeTime = time;
		_ShakeRange = range;
	}

	protected Vector3	CalcShakePos(Vector3 pos)
	{
		// Each axis is offset independently within plus or minus range. For example, a range of
		// 0.2 keeps each axis within 0.2 units.
		pos.x += Random.Range(-_ShakeRange, _ShakeRange);
		pos.y += Random.Range(-_ShakeRange, _ShakeRange);
		pos.z += Random.Range(-_ShakeRange, _ShakeRange);

		return pos;
	}


	protected void UpdateShake()
	{
		_ShakeTime -= Time.deltaTime;
		if (!_followToPlayer)
		{
			_TM.position -= _ShakedPos;
		}
		_ShakedPos = Vector3.zero;

		// Once time runs out, the counter is pinned at 0 and no new offset is added, so the camera
		// ends where following or the removal above left it.
		if (_ShakeTime < 0.0f)
		{
			_ShakeTime = 0.0f;
		}
		else
		{
			_ShakedPos = CalcShakePos(Vector3.zero);
			_TM.position += _ShakedPos;
		}
	}

	public void	SetRotate(float angleY)
	{
		_TM.rotation = Quaternion.Euler(_RotateAngleX, angleY, _RotateAngleZ);
	}

	public void	LookTo(Vector3 dest, float duration)
	{
		_duration = duration;

		_beginTime = Time.time;
		_endTime = _beginTime + _duration;

		_targetStart = GameManager.instance.enemy.transform.position;
		_targetDest = dest;

		_lookTo = true;
	}
}
