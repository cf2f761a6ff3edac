using System.Collections.Generic;

/// <summary>
/// Builds a league's round-robin schedule: every entry meets every other once per turn. Entry 0 is
/// the player, who plays every period and is always home in match 0.
/// </summary>
public class LeagueScheduler
{
	public List<LeaguePeriod> periods = new List<LeaguePeriod>();

	/// <summary>
	/// Circle method: entry 0 stays put and the others rotate one place each period. With an odd
	/// count a free slot (-1) joins the circle and the entry drawn against it sits that period out;
	/// the period in which the player would sit out is left out of the schedule.
	/// Example: 4 entries and 2 turns give 6 periods of 2 matches.
	/// </summary>
	public void NewLeague(int numEntries, int numTurn)
	{
		periods.Clear();

		List<int> circle = new List<int>();
		for (int i = 0; i < numEntries; ++i)
		{
			circle.Add(i);
		}
		if (circle.Count % 2 == 1)
		{
			circle.Add(-1);
		}

		int count = circle.Count;
		for (int turn = 0; turn < numTurn; ++turn)
		{
			for (int round = 0; round < count - 1; ++round)
			{
				List<LeagueMatch> matches = new List<LeagueMatch>();
				for (int i = 0; i < count / 2; ++i)
				{
					int home = circle[i];
					int away = circle[count - 1 - i];
					if (home < 0 || away < 0)
					{
						continue;
					}
					// Sides swap every other turn, except the player's, who stays home.
					if (turn % 2 == 1 && i != 0)
					{
						matches.Add(new LeagueMatch(away, home));
					}
					else
					{
						matches.Add(new LeagueMatch(home, away));
					}
				}

				if (0 < matches.Count && matches[0].home == 0)
				{
					LeaguePeriod period = new LeaguePeriod(matches.Count);
					matches.CopyTo(period.matches);
					periods.Add(period);
				}

				// Rotate every entry but the first by one place.
				int last = circle[count - 1];
				circle.RemoveAt(count - 1);
				circle.Insert(1, last);
			}
		}
	}

	/// <summary>
	/// Period i is stored under "Period&lt;i&gt;" in PlayerPrefsX, where LeaguePeriod.Load reads it.
	/// </summary>
	public void Save()
	{
		for (int i = 0; i < periods.Count; ++i)
		{
			periods[i].Save(i);
		}
	}
}
