using UnityEngine;

/// <summary>
/// The texts of one leaderboard row. Children are matched by name substring, the same way the shop
/// description finds its texts: "Rank", "Name" and "Score".
/// </summary>
public class RankingItems
{
	public GameObject gameObject;
	public SpriteText rank;
	public SpriteText name;
	public SpriteText score;

	public RankingItems(GameObject root)
	{
		gameObject = root;

		// Inactive rows are searched too, since hidden rows are filled before they are shown.
		foreach (SpriteText text in root.transform.GetComponentsInChildren<SpriteText>(true))
		{
			string childName = text.gameObject.name;
			if (childName.Contains("Rank"))
			{
				rank = text;
			}
			else if (childName.Contains("Name"))
			{
				name = text;
			}
			else if (childName.Contains("Score"))
			{
				score = text;
			}
		}
	}
}
