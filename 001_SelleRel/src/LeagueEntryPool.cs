/*
 * Serializable range whose min and max LeagueManager uses as opponent ranking-point bounds.
 */
using System;

[Serializable]
public class LeagueEntryPool
{
	public int min
	{
		get
		{
			return _Min;
		}
	}
    
    public int max
    {
        get
        {
            return _Max;
        }
    }
    
	public int _Min;
    public int _Max;
}
