// Stands in for EZ GUI's lists (UIScrollList, the project's UIAreaList with the same API, PrefabListItem): items kept in order, one selected.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PrefabListItem
{
	public GameObject item;
}

/// <summary>What UIScrollList and UIAreaList share: items made from prefabs under the list, one of them selected.</summary>
public class UIListBase : MonoBehaviour
{
	/// <summary>Items the list makes from prefabs when it starts.</summary>
	public PrefabListItem[] prefabItems = new PrefabListItem[0];
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = "";

	[NonSerialized] protected List<UIListItem> items = new List<UIListItem>();
	[NonSerialized] protected UIListItem selectedItem;
	protected float scrollPos;

	public int Count { get { return items.Count; } }
	public UIListItem SelectedItem { get { return selectedItem; } }
	/// <summary>How far the list is scrolled, 0 (top) to 1 (end).</summary>
	public float ScrollPosition { get { return scrollPos; } }

	protected void Start()
	{
		if (prefabItems == null) return;
		foreach (PrefabListItem p in prefabItems)
		{
			if (p != null && p.item != null) CreateItem(p.item);
		}
	}

	public UIListItem CreateItem(GameObject prefab)
	{
		GameObject go = Instantiate<GameObject>(prefab);
		go.name = prefab.name;
		go.transform.parent = transform;
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null) return null;
		item.list = this;
		items.Add(item);
		return item;
	}

	public UIListItem GetItem(int index)
	{
		return (0 <= index && index < items.Count) ? items[index] : null;
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItem item in items)
		{
			if (item == null) continue;
			if (destroy) Destroy(item.gameObject);
			else item.list = null;
		}
		items.Clear();
		selectedItem = null;
	}

	/// <summary>Selects the item at index without invoking anything; -1 clears the selection.</summary>
	public void SetSelectedItem(int index)
	{
		if (selectedItem != null) selectedItem.selected = false;
		selectedItem = GetItem(index);
		if (selectedItem != null) selectedItem.selected = true;
	}

	public void ScrollListTo(float pos)
	{
		scrollPos = Mathf.Clamp01(pos);
	}

	/// <summary>An item was tapped: it becomes the selection and methodToInvokeOnSelect is invoked.</summary>
	public void DidSelect(UIListItem item)
	{
		int index = items.IndexOf(item);
		if (index < 0) return;
		SetSelectedItem(index);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvokeOnSelect))
			scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0f);
	}
}

public class UIScrollList : UIListBase { }

public class UIAreaList : UIListBase { }
