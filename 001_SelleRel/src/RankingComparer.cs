/*
 * Orders league entries by points, highest first. Equal points put the player ahead, then names
 * compare.
 */
using System.Collections.Generic;

public class RankingComparer : IComparer<LeagueEntry>
{
    #region IComparer<LeagueEntry> Members

    public int Compare(LeagueEntry a, LeagueEntry b)
    {
        if (a.points > b.points)
        {
            return -1;
        }
        else if (a.points < b.points)
        {
            return 1;
        }
        if (a.isPlayer && !b.isPlayer)
        {
            return -1;
        }
        else if (!a.isPlayer && b.isPlayer)
        {
            return 1;
        }
        // Names that differ only in letter case compare as equal.
        System.Collections.CaseInsensitiveComparer cic = new System.Collections.CaseInsensitiveComparer();
        return cic.Compare(a.name, b.name );


    }

    #endregion

}
