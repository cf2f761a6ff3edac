/*
 * List item holding the country code that gets registered when the player picks this entry.
 */
using UnityEngine;

public class CountryUIListItem : UIListItem
{
	public string _countryCode;
}
