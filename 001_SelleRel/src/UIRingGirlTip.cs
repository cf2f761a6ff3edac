/*
 * Shows a random tip from the string table each time the object is enabled, going through every
 * tip once in shuffled order before any repeats. Awake collects the tip ids, ResetTips shuffles
 * them into a queue, and UpdateTip dequeues one into the inherited stringId and refreshes the
 * text.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRingGirlTip : SpriteTextHelper
{
	public string _PrefixID = null;
	public string prefixID
	{
		// Falls back to "RingGirlTip_" and logs the object name when no prefix is set.
		get {
			if (string.IsNullOrEmpty(_PrefixID)) {
				Debug.Log("Tip : No Prefix ID (" + this.gameObject.name + ")");
				_PrefixID = "RingGirlTip_";
			}
			return _PrefixID;
		}
	}


	protected List<StringTable.StringId> listStringId = new List<StringTable.StringId>();
	protected Queue<StringTable.StringId> qTips = new Queue<StringTable.StringId>();

	void Awake()
	{
		listStringId.Clear();

		// Ids are the prefix plus a two-digit number from 01, e.g. "RingGirlTip_01". The scan
		// stops at the first undefined id, so a gap ends the list, and at most 99 ids are
		// collected.
		for (int i = 1; i < 100; ++i) {
			string id = string.Format("{0}{1}", prefixID, i.ToString("D2"));
			if (!System.Enum.IsDefined(typeof(StringTable.StringId), id)) {
				break;
			}

			StringTable.StringId s = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), id);
			listStringId.Add(s);
		}
	}

	void OnEnable() {
		UpdateTip();
	}

	private void UpdateTip()
	{
		if (0 == listStringId.Count || null == StringTable.instance) {
			return;
		}

		if (0 == qTips.Count) {
			ResetTips ();
		}

		stringId = qTips.Dequeue();
		Refresh();
	}

	private void ResetTips()
	{
		if (0 == listStringId.Count) {
			return;
		}

		// reset queue
		List<StringTable.StringId> tmpList = new List<StringTable.StringId>();
		tmpList.AddRange(listStringId);

		qTips.Clear();
		// Draws a random remaining id and removes it, so each id is queued once, in random order.
		while (0 < tmpList.Count) {
			int index = UnityEngine.Random.Range(0, tmpList.Count);
			qTips.Enqueue(tmpList[index]);
			tmpList.RemoveAt(index);
		}
	}
}
