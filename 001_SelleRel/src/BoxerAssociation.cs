/*
 * Keeps the fighter roster: built-in fighters made from the Constants enemy attribute table, and
 * custom fighters saved in PlayerPrefsX under keys starting with "BoxerAssociation". Load fills
 * the dictionary, which is keyed by lowercased name. It then builds and sorts the ranking list,
 * sets unlock state and picks the challenger, in that order, because each step reads the result of
 * the one before. Register, Delete and UnlockBoxer change the dictionary, ranking list, custom
 * name list and saved keys together, then re-sort or pick the challenger again. The lock and clear
 * counters are updated step by step, so they hold meaningful values only after Load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class BoxerAssociation
{
	/// <summary>
	/// Set at the end of Load, so later calls return at once.
	/// </summary>
	protected bool _Loaded;	
	protected BoxerData _challenger = null;
	
	/// <summary>
	/// Counted up in UpdateUnlockState and lowered by UnlockBoxer; zero makes unlockAll true.
	/// </summary>
	protected int _NumLockedBoxer = 0;
	/// <summary>
	/// Number of built-in fighters with at least one win, raised in Load and OnGameOver.
	/// </summary>
	protected int _NumCleared= 0;
			
	/// <summary>
	/// Keys are lowercased names; holds every loaded fighter, including hidden and deleted ones.
	/// </summary>
	protected Dictionary<string, BoxerData> _boxers = new Dictionary<string, BoxerData>();
	/// <summary>
	/// Custom names with their case kept, in the order written to the NameList keys.
	/// </summary>
	protected List<string> _customboxers = new List<string>();
	/// <summary>
	/// Fighters in ranking order, without hidden or deleted ones, sorted with BoxerDataComparer.
	/// </summary>
	protected List<BoxerData> _rankingList = new List<BoxerData>();
	/// <summary>
	/// Names unlocked by the latest UnlockBoxer call; cleared when that call starts.
	/// </summary>
	protected List<string> _unlockedBoxers = new List<string>();

	/// <summary>
	/// Key parts are joined with "/": for example BoxerAssociation/NameList/0 holds the first
	/// custom name and BoxerAssociation/CustomBoxers/&lt;name&gt;/Face holds its photo path.
	/// </summary>
	protected static string keyCount = "NumCustomBoxer";
	protected static string keyList = "NameList";
	
	protected static string keyRoot = "BoxerAssociation";
	protected static string keyBoxer = "CustomBoxers";
	protected static string keyFace = "Face";
	protected static string keyRef = "Reference";
	protected static string keySkin = "Skin";
	protected static string keyDelete = "Deleted";

	#region __NomalInterface
	
	public Dictionary<string, BoxerData> boxers{ get{ return _boxers; }}
	public List<string> unlockedBoxers{ get{ return _unlockedBoxers; }}
	
	public int lockedCount 
	{
		get 
		{ 
			return _NumLockedBoxer; 
		}
	}	
	public int clearCount 
	{
		get
		{ 
			return _NumCleared; 
		}
	}
	
	public int boxerCount 
	{
		get
		{ 
			return _rankingList.Count; 
		}
	}
	/// <summary>
	/// Counts the custom fighters in the ranking list, so one marked deleted is not counted.
	/// </summary>
	public int customBoxerCount 
	{ 
		get
		{ 
			int count = 0;
			foreach(BoxerData data in _rankingList)
			{
				if(data.custom)
				{
					++count;
				}
			}
			return count; 
		}
	}
			
	public BoxerData challenger 
	{ 
		get		
		{ 
			return _challenger; 
		}
	}
		
	public bool isClearAll
	{
		get
		{
			// Compares wins with the number of built-in fighters in the ranking; with 10 ranked
			// and 2 custom, all 8 built-ins need a win.
			return clearCount == boxerCount - customBoxerCount; 
		}
	}
	
	public bool unlockAll
	{
		get
		{
			return _NumLockedBoxer == 0;
		}
	}
	
	#endregion
	
	#region __GetMethod
	
	/// <summary>
	/// Determines whether the specified name is exist.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified name is exist; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='name'>
	/// Name to check.
	/// </param>
	public bool IsExist(string name)
	{
		// Lowercased to match the keys stored by Load and Register, so lookups ignore case.
		string lower = name.ToLower();
		return _boxers.ContainsKey(lower);
	}
	
	/// <summary>
	/// Gets the boxer.
	/// </summary>
	/// <returns>
	/// The boxer.
	/// </returns>
	/// <param name='name'>To get name.</param>
	public BoxerData GetBoxer(string name)
	{
		string lower = name.ToLower();
		if(!_boxers.ContainsKey(lower))
		{
			return null;
		}
		return _boxers[lower];
	}
	
	/// <summary>
	/// Gets the boxer.
	/// </summary>
	/// <returns>
	/// The boxer.
	/// </returns>
	/// <param name='index'>Index.</param>
	public BoxerData GetBoxer(int index)
	{
		if(index < _rankingList.Count)
		{
			return _rankingList[index];	
		}
		return null;
	}
	
	/// <summary>
	/// Gets the index of the ranking.
	/// </summary>
	/// <returns>
	/// The ranking index.
	/// </returns>
	/// <param name='name'>Name.</param>
	public int GetRankingIndex(string name)
	{
		BoxerData data = GetBoxer(name);
		// Gives -1 when the name is unknown or the fighter is not ranked, such as a hidden or
		// deleted one.
		return _rankingList.IndexOf(data);
	}	

	public EnemyAttribute GetAttribute(string name)
	{
		string lower = name.ToLower();
		if(!_boxers.ContainsKey(lower))
		{
			return null;
		}
		return _boxers[lower].attribute;
	}
	
	public string GetBoxerName (int index)
	{
		if(index < _rankingList.Count)
		{
			return _rankingList[index].name;
		}
		return string.Empty;
	}

	public int GetUnlockBoxer (int index)
	{
		// Skips fighters with a non-empty realName and checks only the first other fighter after
		// index. With index 3, rank 4 custom and rank 5 locked, it returns 5; if rank 5 is
		// unlocked, it returns -1.
		for (int i = index + 1; i < _rankingList.Count; ++i)
		{
			BoxerData data = _rankingList[i];
			if (0 < data.realName.Length)
			{
				continue;
			}
			
			return (data.unlocked) ? -1 : i;
		}
		
		return -1;
	}	
			
	public string GetStrongestBoxer()
	{
		// Scans from the end, so it returns the last unlocked non-custom fighter in ranking order,
		// or an empty string if there is none.
		for (int i = _rankingList.Count-1; i >= 0; --i)
		{
			BoxerData data = _rankingList[i];
			if(data.custom || !data.unlocked)
			{
				continue;
			}
			return data.name;				
		}
		return string.Empty;
	}
	
	public bool IsChallenger(int index)
	{		
		return challenger == GetBoxer(index);
	}
	
	public bool IsChallenger(string name)
	{		
		return challenger == GetBoxer(name);
	}
	
	#endregion
	
	public int UnlockBoxer (string defeat)
	{
		int count = 0;
		
		_unlockedBoxers.Clear();
		
		// Tests each locked built-in fighter's unlock condition against the defeated fighter's
		// name.
		foreach (var boxer in _rankingList)
		{
			if (boxer.custom || boxer.unlocked)
			{
				continue;
			}
						
			BoxerUnlockCondition condition = boxer.unlockCondition;
			if (condition == null || !condition.Check(defeat))
			{
				continue;
			}
			
			// Saved so that UpdateUnlockState reads it back as unlocked on the next Load.
			SaveData.SetBoxerUnlocked(boxer.name, true);
			boxer.unlocked = true;
			_unlockedBoxers.Add( boxer.name );
			++count;
		}
		
		_NumLockedBoxer -= count;
	
		if(count > 0)
		{
			// The challenger depends on which fighters are locked, so it is picked again only when
			// something changed.
			UpdateChallenger();
		}
			
		return count;
	}
	
	public void UpdateRankingList(bool reset)
	{
		if(reset)
		{
			// Reset rebuilds the list from the dictionary; false only re-sorts the current list
			// after callers add or remove entries.
			_rankingList.Clear();
			foreach(var data in _boxers.Values)
			{
				if(data.hide || data.deleted)
				{
					continue;
				}
				_rankingList.Add(data);
			}
		}
		
		_rankingList.Sort(new BoxerDataComparer());	
	}
	
	public void UpdateUnlockState()
	{
		// Walks the ranking in order. Fighters with a non-empty realName are skipped, the first
		// other fighter is always unlocked, and the rest read their saved flag, each locked one
		// adding to the counter. Needs the list already sorted.
		int numOpenBoxer = 1;
		foreach(BoxerData data in _rankingList)
		{
			if(0 < data.realName.Length)
			{
				continue;
			}
			else if(numOpenBoxer > 0)
			{
				data.unlocked = true;
				--numOpenBoxer;
			}
			else
			{				
				data.unlocked = SaveData.GetBoxerUnlocked(data.name);
				if(!data.unlocked)
				{
					++_NumLockedBoxer;
				}
			}
		}
	}
	
	//Challenger
	public void UpdateChallenger()
	{
		BoxerData challenger = null; 
		// While fighters are locked, the challenger is the last unlocked non-custom fighter before
		// the first locked one: with A and B unlocked and C locked, B is chosen.
		if(0 < lockedCount)
		{
			for(int i=0; i<_rankingList.Count; ++i)
			{
				BoxerData data = _rankingList[i]; 
				if(data.unlocked && !data.custom)
				{
					challenger = data;
				}
				if(!data.unlocked)
				{
					break;
				}
			}
		}
		else
		if(!isClearAll)
		{
			// Once everything is unlocked, the highest-ranked non-custom fighter without a win is
			// picked; if all are cleared, the challenger stays null.
			for(int i = _rankingList.Count-1; i >= 0; --i)
			{
				if(_rankingList[i].custom)
				{
					continue;
				}
				if(_rankingList[i].win == 0)
				{
					challenger = _rankingList[i];
					break;
				}
			}
		}
		_challenger = challenger;
	}
	
	#region CustomBoxer
	public bool IsAvailableName(string name)
	{
		// A name is free when it is unknown or belongs to a deleted fighter, which Register then
		// replaces.
		BoxerData boxer = GetBoxer(name);
		if(boxer!=null && !boxer.deleted)
		{
			return false;
		}
		return true;
	}

	public void Register (string name, string reference, int skin, StatUpgradeInfo upgrades)
	{
		BoxerData boxer = GetBoxer(name);
		if(boxer!=null && !boxer.deleted)
		{
			Debug.Log("Already Exists");
			return;
		}
		EnemyAttribute attr = GetAttribute(reference);
		if(attr == null)
		{
			Debug.Log("Can't find the attribute");
			return;
		}
		
		string lower = name.ToLower();
		// The deleted fighter's name leaves the list, so the new one is listed once.
		if(boxer!=null)
		{
			_customboxers.Remove(boxer.realName);
		}

		//Create boxer
		boxer = new BoxerData(name);
		boxer.SetAttribute(attr);
		boxer.SetUpgrades(upgrades);
		// Read before the new fighter is added, because customBoxerCount and the fee change after
		// that; the first custom fighter is free.
		int fee = registrationFee;
		
		//Create and Move Face file
		string faceFileName = TextureUtil.tempCacheFilePath;		
		// Copies the cached face photo to persistentDataPath as <lowercased name>.png, overwriting
		// any older one, and unloads the cached texture under that path so the new image is
		// loaded.
		if(File.Exists(faceFileName))
		{
			string newFileName = Path.Combine(Application.persistentDataPath, lower + ".png");
			File.Copy(faceFileName, newFileName, true);
			boxer.SetFaceFileName(newFileName);
			ResourceManager.UnloadTexture(newFileName);
		}
		if(null != ShopData.instance)
		{
			int[] items = ShopData.instance.GetCustomBoxerItems(true);
			int index = 0;
			// The first item slot holds the chosen skin.
			if(items!=null && index < items.Length)
			{
				items[index] = skin;
			}
			boxer.SetItems(items);
		}

		// Overwrites the entry of a deleted fighter with the same name.
		_boxers[lower] = boxer;
		_customboxers.Add(name);
		
		_rankingList.Add(boxer);
		// Appended first, then re-sorted without a rebuild.
		UpdateRankingList(false);
		
		Save(boxer);
		SaveCustomBoxerList();
		
		int coco = SaveData.GetCoco();
		SaveData.SetCoco(coco - fee);
		SaveData.SetRegisterBoxerCount(SaveData.GetRegisterBoxerCount()+1);
		
		//Achievement_CheckTheNumberOfRegisterBoxer
		GameManager.instance.achievementManager.OnRegisterBoxer(); 
	}
	
	public int registrationFee
	{
		get
		{
			return (customBoxerCount==0) ? 0 : Constants.instance.registrationFee;
		}
	}
	
	#endregion
	
	public void Load()
	{
		if(_Loaded)
		{
			return;
		}
		
		// Without Constants nothing loads and _Loaded stays false, so a later call tries again.
		if(null == Constants.instance)
		{
			Debug.Log("No Constants instance");
			return;
		}
		
		_boxers.Clear();
		EnemyAttribute[] attributes = Constants.instance._enemyAttributeTable;
		foreach(EnemyAttribute attr in attributes)
		{
			//FileName
			string lower = attr.name.ToLower();
			
			BoxerData boxer = new BoxerData(attr);
			boxer.Load();	
			if(0 < boxer.win)
			{
				_NumCleared++;
			}
			
			_boxers[lower] = boxer;
		}	
		
		// Custom fighters load after built-ins, so their reference attributes resolve and a name
		// that clashes with a built-in one is rejected.
		LoadCustomBoxers ();

		UpdateRankingList(true);
		UpdateUnlockState(); // 플레이어가 저장하는 잠김상태 정보 업데이트 
		UpdateChallenger();        
		_Loaded = true;
	}

	private void LoadCustomBoxers()
	{
		LoadCustomBoxerList();
		
		foreach(string boxerName in _customboxers)
		{
			LoadCustomBoxer(boxerName);
		}
	}
	
	private void LoadCustomBoxer(string name)
	{
		string boxerRootKey = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, name);
		
		// Skips a duplicate name. It also skips a fighter whose saved reference name does not
		// resolve to an attribute.
		if(IsExist(name))
		{
			Debug.Log("Duplicated Name : " + name);		
			return;
		}
		
		//Reference Attribute
		string refKey = string.Format("{0}/{1}", boxerRootKey, keyRef);
		string refValue = PlayerPrefsX.GetString(refKey);
		EnemyAttribute attr = GetAttribute(refValue);
		if(attr == null)
		{
			return;	
		}
	
		BoxerData boxer = new BoxerData(name);
		
		//Stat Upgrade Info
		StatUpgradeInfo upgrades = new StatUpgradeInfo();
		upgrades.Load(boxerRootKey);

		bool deleted = PlayerPrefsX.GetBool(string.Format("{0}/{1}", boxerRootKey, keyDelete), false);
		
		//Face
		string faceKey = string.Format("{0}/{1}", boxerRootKey, keyFace);
		string faceValue = PlayerPrefsX.GetString(faceKey);
		// Only the file name of the stored path is kept and joined to the current
		// persistentDataPath.
		string faceFileName = Path.Combine(Application.persistentDataPath, Path.GetFileName(faceValue));
		boxer.SetFaceFileName(faceFileName);
		
		boxer.SetAttribute(attr);
		boxer.SetUpgrades(upgrades);
		boxer.deleted = deleted;

		//Items
		if(null != ShopData.instance)
		{
			int[] items = ShopData.instance.GetCustomBoxerItems(true);
			
			// -1 when no skin was saved.
			int skin = PlayerPrefsX.GetInt(string.Format("{0}/{1}", boxerRootKey, keySkin), -1);
			int index = 0;
			if(items!=null && index < items.Length)
			{
				items[index] = skin;
			}
			boxer.SetItems(items);
		}
		
		
		_boxers[name.ToLower()] = boxer;
		// Deleted fighters stay in the dictionary but not in the ranking, so
		// ClearDeletedCustomBoxers can find them and Register can reuse the name.
		if(!boxer.deleted)
		{
			_rankingList.Add(boxer);
		}
	}
	
	public void Delete (string name, bool permanently)
	{
		Delete(name, permanently, true);
	}
	
	public void Delete (string name, bool permanently, bool save)
	{
		// A soft delete removes the fighter from the ranking and saves only the Deleted flag,
		// keeping it in the dictionary and the name list. A permanent delete also removes the face
		// file, the saved keys, the list entry and the dictionary entry. save=false lets a caller
		// write the list once for many deletions.
		BoxerData boxer = GetBoxer(name);
		if(boxer != null)
		{
			_rankingList.Remove(boxer);
			boxer.deleted = true;
			UpdateRankingList(false);
		}
	
		string key = String.Empty;
		if(permanently)
		{
			// The photo copied in at registration goes with the boxer.
			if(boxer != null && File.Exists(boxer.faceFileName))
			{
				File.Delete(boxer.faceFileName);
			}
			key = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, name);
			PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keyFace));
			PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keySkin));
			PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keyRef));
			PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keyDelete));
			StatUpgradeInfo.Delete(key);
			
			_customboxers.Remove(name);
			_boxers.Remove(name.ToLower());
			
			if(save)
			{
				SaveCustomBoxerList();
			}
		}
		else
		{
			key = string.Format("{0}/{1}/{2}/{3}", keyRoot, keyBoxer, name, keyDelete);
			PlayerPrefsX.SetBool(key, true);
		}
	}
	
	public void ClearDeletedCustomBoxers()
	{
		// Names are gathered first because Delete removes them from _customboxers, which cannot
		// change while it is being enumerated.
		List<string> names = new List<string>();
		foreach(string boxerName in _customboxers)
		{
			BoxerData boxer = GetBoxer(boxerName);
			if(boxer==null)
			{
				continue;
			}
			
			if(boxer.deleted)
			{
				names.Add(boxerName);
			}
		}
		
		foreach(string name in names)
		{
			Delete (name, true, false);
		}
		SaveCustomBoxerList();
	}
	
	private void LoadCustomBoxerList()
	{
		_customboxers.Clear();
		
		string key = string.Format("{0}/{1}", keyRoot, keyCount);	
		int numBoxerList = PlayerPrefsX.GetInt(key, 0);
		if(numBoxerList == 0)
		{
			return;
		}
		
		for(int i=0; i<numBoxerList; ++i)
		{
			key = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
			string name = PlayerPrefsX.GetString(key);
			// Empty entries are skipped, so the list can be shorter than the saved count.
			if(name == null || name.Length ==0)
			{
				continue;
			}
			
			_customboxers.Add(name);
		}
	}
	
	private void SaveCustomBoxerList()
	{
		string key = string.Format("{0}/{1}", keyRoot, keyCount);	
		
		// Defaults to the current count, so nothing is cleaned up when no count was saved yet.
		int prevSize = PlayerPrefsX.GetInt(key, _customboxers.Count);
		PlayerPrefsX.SetInt(key, _customboxers.Count);
		for(int i=0; i<_customboxers.Count; ++i)
		{
			key = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
			PlayerPrefsX.SetString(key, _customboxers[i]);
		}
	
		// Removes stale entries: with 5 saved before and 3 now, it deletes NameList/3 and
		// NameList/4.
		for(int i= _customboxers.Count; i<prevSize; ++i)
		{
			key = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
			PlayerPrefsX.DeleteKey(key);
		}
	}
	
	private void Save(BoxerData boxer)
	{
		// Fighters with an empty realName, which come from the attribute table, are not written
		// here.
		if(boxer.realName == null || boxer.realName.Length == 0)
		{
			return;
		}
		
		string key = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, boxer.realName);
		
		PlayerPrefsX.SetString(string.Format("{0}/{1}", key, keyRef), boxer.attribute.name);
		PlayerPrefsX.SetString(string.Format("{0}/{1}", key, keyFace), boxer.faceFileName);
		PlayerPrefsX.SetInt(string.Format("{0}/{1}", key, keySkin), boxer.skin);

		PlayerPrefsX.SetBool(string.Format("{0}/{1}", key, keyDelete), boxer.deleted);
		
		if(boxer.upgrades!=null)
		{
			boxer.upgrades.Save(key);
		}
	}
	
	/// <summary>
	/// Static: deletes the saved keys of every listed custom fighter and the list itself, leaving
	/// in-memory data untouched. The count is set to 0 before the loop, and any exception is
	/// logged.
	/// </summary>
	public static void Reset()
	{
		try{
			string key = string.Format("{0}/{1}", keyRoot, keyCount);	
			int numBoxerList = PlayerPrefsX.GetInt(key, 0);
			if(numBoxerList == 0)
			{
				return;
			}
	
			PlayerPrefsX.SetInt(key, 0);
	
			for(int i=0; i<numBoxerList; ++i)
			{
				key = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
				string name = PlayerPrefsX.GetString(key);
				if(name == null || name.Length ==0)
				{
					continue;
				}
			
				key = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, name);
				PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keyFace));
				PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keySkin));
				PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keyRef));
				PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", key, keyDelete));
				StatUpgradeInfo.Delete(key);
				
				key = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
				PlayerPrefsX.DeleteKey(key);
			}
		}catch (Exception ex) {
			Debug.Log(ex.Message);
		}
	}
	
	public void OnGameOver(bool win, string enemyName)
	{		
		BoxerData enemy = GetBoxer(enemyName);
		// Wins and losses are not recorded for custom fighters.
		if(enemy == null || enemy.custom)
		{
			return;
		}
		
		if(win)
		{
			// The post-increment tests the old value, so _NumCleared rises only on a fighter's
			// first win.
			if(enemy.win++ == 0)
			{
				_NumCleared++;	
			}
		}
		else
		{
			enemy.lose++;
		}
	}	
}
