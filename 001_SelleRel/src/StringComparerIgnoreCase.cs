/*
 * Gives case-insensitive string equality for hashed collections: Equals treats a zero Compare
 * result as equal, and hashes lowercase the string so that case variants hash alike.
 */
using UnityEngine;
using System.Collections.Generic;

public class StringComparerIgnoreCase : IEqualityComparer<string>
{
	private System.Collections.CaseInsensitiveComparer _comparer = new System.Collections.CaseInsensitiveComparer();
	
	public bool Equals(string x, string y)
	{
		return 0 == _comparer.Compare( x, y );
	}
	
	public int GetHashCode(string obj)
	{
		return obj.ToLowerInvariant().GetHashCode();
	}
}
