/*
 * Orders entries by ascending rankingIndex, so first place sorts first; equal indices compare as
 * equal.
 */
using System.Collections.Generic;

public class RankingComparer2 : IComparer<LeagueEntry>
{
    #region IComparer<LeagueEntry> Members

    public int Compare(LeagueEntry a, LeagueEntry b)
    {
        if (a.rankingIndex < b.rankingIndex)
        {
            return -1;
        }
        else if (a.rankingIndex > b.rankingIndex)
        {
            return 1;
        }
        return 0;
    }

    #endregion

}
