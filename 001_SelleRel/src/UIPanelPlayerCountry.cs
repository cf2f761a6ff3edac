/*
 * Country selection panel that, two rendered frames after Init, selects and scrolls to the list
 * entry matching the device's system language. FindCountry maps that language to a country name,
 * which must equal a list prefab's item name. OnNext registers the selected item's country code
 * with GameManager, and OnBack returns to the player name panel.
 */
using UnityEngine;

public class UIPanelPlayerCountry : UIPanel
{
	public UIScrollList listCountry;

	protected int initFrame;

	protected override void Init()
	{
		base.Init();
		// AutoScroll fires on the first Update at or after the second rendered frame from now.
		initFrame = Time.renderedFrameCount + 2;
	}

	private void Update()
	{
		if (Time.renderedFrameCount >= initFrame)
		{
			AutoScroll();
			// Moving the target to int.MaxValue makes the scroll run only once per Init.
			initFrame = int.MaxValue;
		}
	}

	private void AutoScroll()
	{
		string country = FindCountry();
		if (string.IsNullOrEmpty(country))
		{
			return;
		}
		int? foundIndex = null;
		int index = 0;
		foreach (PrefabListItem prefabItem in listCountry.prefabItems)
		{
			if (country == prefabItem.item.name)
			{
				foundIndex = index;
				break;
			}
			index++;
		}
		if (foundIndex.HasValue)
		{
			// The position is the match's share of the list: entry 10 of 40 scrolls to 0.25.
			float scrollPos = (float)foundIndex.Value / (float)listCountry.Count;
			listCountry.SetSelectedItem(foundIndex.Value);
			listCountry.ScrollListTo(scrollPos);
		}
	}

	public string FindCountry()
	{
		// Catalan and Spanish both give Spain. Any language not listed gives an empty string, and
		// AutoScroll then does nothing.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Bulgarian:
			return "Bulgaria";
		case SystemLanguage.Catalan:
			return "Spain";
		case SystemLanguage.Chinese:
			return "China";
		case SystemLanguage.Czech:
			return "Czech_Republic";
		case SystemLanguage.Danish:
			return "Denmark";
		case SystemLanguage.Dutch:
			return "Netherlands";
		case SystemLanguage.English:
			return "United_States_of_America";
		case SystemLanguage.Estonian:
			return "Estonia";
		case SystemLanguage.Finnish:
			return "Finland";
		case SystemLanguage.French:
			return "France";
		case SystemLanguage.German:
			return "Germany";
		case SystemLanguage.Greek:
			return "Greece";
		case SystemLanguage.Hebrew:
			return "Israel";
		case SystemLanguage.Hugarian:
			return "Hungary";
		case SystemLanguage.Indonesian:
			return "Indonesia";
		case SystemLanguage.Italian:
			return "Italy";
		case SystemLanguage.Japanese:
			return "Japan";
		case SystemLanguage.Korean:
			return "South_Korea";
		case SystemLanguage.Latvian:
			return "Latvia";
		case SystemLanguage.Lithuanian:
			return "Lithuania";
		case SystemLanguage.Norwegian:
			return "Norway";
		case SystemLanguage.Polish:
			return "Poland";
		case SystemLanguage.Portuguese:
			return "Portugal";
		case SystemLanguage.Romanian:
			return "Romania";
		case SystemLanguage.Russian:
			return "Russian_Federation";
		case SystemLanguage.Slovak:
			return "Slovakia";
		case SystemLanguage.Slovenian:
			return "Slovenia";
		case SystemLanguage.Spanish:
			return "Spain";
		case SystemLanguage.Swedish:
			return "Sweden";
		case SystemLanguage.Thai:
			return "Thailand";
		case SystemLanguage.Turkish:
			return "Turkey";
		case SystemLanguage.Vietnamese:
			return "Vietnam";
		default:
			return string.Empty;
		}
	}

	public void OnNext()
	{
		if (null == listCountry.SelectedItem)
		{
			return;
		}
		// The selected item is taken to be a CountryUIListItem; its code, not its display name, is
		// what gets registered.
		CountryUIListItem countryUIListItem = listCountry.SelectedItem as CountryUIListItem;
		string countryCode = countryUIListItem._countryCode;
		GameManager.instance.RegisterPlayerCountry(countryCode);
	}

	public void OnBack()
	{
		GUIEventHandler.instance.BringInPlayerNamePanel();
	}
}
