/*
 * Fills a league ranking table made of child transforms found by name. UpdateRanking walks the
 * league entries, finds each entry's row from its ranking index ("3DText_1st", "3DText_2nd" and so
 * on), and writes name, KO, TKO, loss and point texts, a country flag and an up/down mark into the
 * row's named children. The first entry's row is highlighted with the selected font material, and
 * the stats bar moves onto it, while the row highlighted before gets the default material back;
 * _LastSelected tracks that row. Missing rows or children are skipped, some with a log message.
 */
using UnityEngine;

public class UIRankingPanel : UIPanel {

	public PackedSprite _LeagueMark;
	public PackedSprite leagueMark { get { return _LeagueMark; } }
	// parent of 10th
	protected Transform _LastSelected;
	
	// Max length of string of name on Panel
	public int _NameMaxLength = 8;
	public int nameMaxLength { get { return _NameMaxLength; } }
	
	void OnEnable() {
		// The mark only refreshes on enables after the panel's start has run.
		if (!m_started)
			return;
		
		UpdateLeagueMark();
	}

	private void UpdateLeagueMark() {
		if (null == leagueMark)
			return;

		// update the league-mark in panel
		leagueMark.PlayAnim(GameManager.leagueManager.leagueID);
	}

	public void UpdateRanking() {
		Transform selected = null;
		LeagueManager m = GameManager.leagueManager;
		if (null == m)
			return;

		// for each player
		int numEntries = m.numEntries;
		// Only rows for existing entries are written; other rows keep whatever they showed before.
		for (int i = 0; i < numEntries; i++) {
			LeagueEntry r = m.GetEntryByIndex(i);
			if (r == null) {
				Debug.Log("Can't Find Entry");
				continue;
			}

			// 表示位置
			selected = GetRankingUI(r.rankingIndex);

			if (null == selected) {
				Debug.Log("Can't Find UI");
				continue;
			}
			
			// It is entry index 0 that gets highlighted, not ranking 0: if that entry has
			// rankingIndex 4, row "3DText_5th" is the one selected.
			if (0 == i) {
				// first selected item is me
				SetSelected(selected);
			}

			// set score-point
			int pts = GameEventHandler.CalcRankingPoints(r.ko, r.tko, r.lose);
			// set names
			SetTextMeshesText(selected, "Name", r.name, nameMaxLength);
			// set status text
			SetTextMeshesText(selected, "KO", r.ko.ToString());
			SetTextMeshesText(selected, "TKO", r.tko.ToString());
			SetTextMeshesText(selected, "Lose", r.lose.ToString());
			SetTextMeshesText(selected, "PTS", pts.ToString());
			// set country flag
			SetCountry(selected, r.country);
			// set ranking status
			SetRankingStatus(selected, r.rankingStatus);
		}// for i

		// set round text
		string roundText = m.curRound.ToString() + " / " + m.numRound.ToString();
		// With curRound 3 and numRound 10, this writes "3 / 10" into the panel's own
		// "ST_Data_Round" child.
		SetTextMeshesText(this.transform, "Round", roundText);
	}

	// visualize the target as a selected item
	protected void SetSelected(Transform parent) {
		Material mtrl = null;
		
		// The old row is reset only when it differs from the new one, so selecting the same row
		// again keeps its highlight without a reset in between.
		if (null != _LastSelected && _LastSelected != parent) {
			// set font material
			mtrl = GUIEventHandler.instance.rankingUI.defaultMaterial;
			SetFontMaterial(_LastSelected, mtrl);
			SetFontMaterial(_LastSelected, "Name", mtrl);
			SetFontMaterial(_LastSelected, "KO", mtrl);
			SetFontMaterial(_LastSelected, "TKO", mtrl);
			SetFontMaterial(_LastSelected, "Lose", mtrl);
			SetFontMaterial(_LastSelected, "PTS", mtrl);
		}
		
		// set font material
		mtrl = GUIEventHandler.instance.rankingUI.selectedMaterial;
		// Six renderers change: the row's own and those of its five data fields.
		SetFontMaterial(parent, mtrl);
		SetFontMaterial(parent, "Name", mtrl);
		SetFontMaterial(parent, "KO", mtrl);
		SetFontMaterial(parent, "TKO", mtrl);
		SetFontMaterial(parent, "Lose", mtrl);
		SetFontMaterial(parent, "PTS", mtrl);

		Transform t = GUIEventHandler.instance.rankingUI.myStatsBar;
		// The stats bar is moved only when it is assigned.
		if (t)
			t.position = parent.position;

		_LastSelected = parent;
	}

	// return 3DText_1st-Th
	protected Transform GetRankingUI(int ranking) {
		// Ranking 0 gives "3DText_1st", ranking 2 gives "3DText_3rd", and ranking 10 gives
		// "3DText_11th"; only indices 0 to 2 get their own suffix.
		string name = "3DText_" + (ranking + 1).ToString();
		switch (ranking) {
		case 0: name += "st"; break;
		case 1: name += "nd"; break;
		case 2: name += "rd"; break;
		default: name += "th"; break;
		}

		// FindChild gives null when no child has that name, and the caller logs and skips the row.
		return this.transform.FindChild(name);
	}

	// return ST_Data_Name
	protected Component[] GetTextMeshes(Transform parent, string type) {
		string name = "ST_Data_" + type;

		Transform child = parent.FindChild(name);
		if (null == child || null == child.gameObject) {
			Debug.Log("Can't Find : " + name + "(" + type + ")");
			// An empty array lets the callers' foreach loops do nothing, so they need no null
			// check.
			return new Component[0];
		}

		// Only components on that one child are returned, not on its descendants.
		return child.gameObject.GetComponents(typeof(SpriteText));
	}

	// return Renderer of 3DText_
	protected Component[] GetMeshRenderers(Transform t) {
		if (null == t || null == t.gameObject) {
			return new Component[0];
		}
		
		return t.gameObject.GetComponents(typeof(MeshRenderer));
	}

	// return Renderer of ST_Data_
	protected Component[] GetMeshRenderers(Transform parent, string type) {
		string name = "ST_Data_" + type;

		Transform child = parent.FindChild(name);
		if (null == child || null == child.gameObject) {
			Debug.Log("Can't Find : " + name + "(" + type + ")");
			return new Component[0];
		}
		
		return child.gameObject.GetComponents(typeof(MeshRenderer));
	}

	protected PackedSprite GetFlagSprite(Transform parent) {
		string name = "_SP2_Flag";
		
		Transform child = parent.FindChild(name);
		if (null == child || null == child.gameObject) {
			return null;
		}
		
		return child.gameObject.GetComponent<PackedSprite>();
	}
	
	protected Component[] GetUpDownSprites(Transform parent) {
		string name = "SP2_UpDown";

		Transform child = parent.FindChild(name);
		if (null == child || null == child.gameObject) {
			return new Component[0];
		}

		return child.gameObject.GetComponents(typeof(PackedSprite));
	}
	
	protected void SetCountry(Transform parent, string country) {
		PackedSprite flag = GetFlagSprite(parent);
		if (null == flag) {
			return;
		}
		if (null == country || 0 == country.Length) {
			// A null or empty country plays the "wd" flag animation.
			flag.PlayAnim("wd");
			return;
		}
		flag.PlayAnim(country);
	}
	
	protected void SetRankingStatus(Transform parent, RankingStatus status) {
		Component[] sps = GetUpDownSprites(parent);
		foreach(PackedSprite s in sps) {
			// The status enum's numeric value is used as the animation index on each up/down
			// sprite.
			s.PlayAnim((int)status);
		}
	}

	protected void SetFontMaterial(Transform t, Material mtrl) {
		Component[] mrs = GetMeshRenderers(t);
		// The foreach casts each returned Component to MeshRenderer.
		foreach (MeshRenderer mr in mrs) {
			mr.material = mtrl;
		}
	}
	protected void SetFontMaterial(Transform parent, string type, Material mtrl) {
		Component[] mrs = GetMeshRenderers(parent, type);
		foreach (MeshRenderer mr in mrs) {
			mr.material = mtrl;
		}
	}

	protected void SetTextMeshesText(Transform parent, string type, string txt) {
		Component[] texts = GetTextMeshes(parent, type);
		foreach (SpriteText s in texts) {
			s.Text = txt;
		}
	}

	protected void SetTextMeshesText(Transform parent, string type, string txt, int maxLength) {
		// Names are cut to nameMaxLength (8 by default) before they are written.
		string adjustedString = GUIEventHandler.AdjustTextMaxLength(txt, maxLength);
		SetTextMeshesText(parent, type, adjustedString);
	}
}// class
