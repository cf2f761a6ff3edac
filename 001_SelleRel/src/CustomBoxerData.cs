/*
 * Holds a custom boxer's name and reference name, both settable. It also holds a stat upgrade
 * record that this class only exposes for reading.
 */
using UnityEngine;

[System.Serializable]
public class CustomBoxerData 
{

	protected string _Name;
	protected string _RefName;

	protected StatUpgradeInfo		_Upgrade;


	public string name
	{
		get
		{
			return _Name;
		}

		set
		{
			_Name = value;
		}
	}

	public string	refName
	{
		get
		{
			return _RefName;
		}

		set
		{
			_RefName = value;
		}
	}

	public StatUpgradeInfo upgrade
	{
		get
		{
			return _Upgrade;
		}
	}

}
