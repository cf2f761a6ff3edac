/*
 * Name with candidate countries; country picks one at random on each read and falls back to "wd"
 * when none exist.
 */
using UnityEngine;

[System.Serializable]
public class RandomNameSet
{
	public string _Name;
	public string[] _Country;

	public string name{ get { return _Name; } }
	public string country {
		get {
			if (_Country == null || _Country.Length == 0)
			{
				return "wd";
			}
			int pos = Random.Range(0, _Country.Length);
			return _Country[pos];
		}
	}
}
