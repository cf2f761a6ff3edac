/// <summary>
/// One row of the graveyard leaderboard: who, at which place and with what score; isMe marks the
/// player's own row.
/// </summary>
public class RankingScore
{
	protected string _name;
	protected int _rank;
	protected int _value;
	protected bool _isMe;

	public RankingScore(string name, int rank, int value, bool isMe)
	{
		_name = name;
		_rank = rank;
		_value = value;
		_isMe = isMe;
	}

	public string name { get { return _name; } }

	/// <summary>
	/// 1-based place; 0 means the place is not known.
	/// </summary>
	public int rank { get { return _rank; } }

	public int value { get { return _value; } }

	public bool isMe { get { return _isMe; } }

	/// <summary>
	/// "1st", "2nd", ... and "???" for an unknown place.
	/// </summary>
	public string rankText
	{
		get { return GameEventHandler.GetOnlinePlayerRankString((uint)UnityEngine.Mathf.Max(0, _rank)); }
	}

	/// <summary>
	/// Thousands are grouped: 1234567 shows as "1,234,567".
	/// </summary>
	public string scoreText
	{
		get { return _value.ToString("#,#;-#,#;0"); }
	}
}
