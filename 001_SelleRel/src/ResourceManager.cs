/*
 * Keeps a scene-level table of asset groups, plus static caches of models and textures shared by
 * every caller. Each group is a list of Resources paths that is loaded at scene start, on first
 * access or on a manual trigger. Awake sets the static instance, loads the ON_START groups and
 * builds lookups from each group's ID and lower-cased tag to its array position. The ID and tag
 * finders resolve to that position and then reuse the index-based getters. Those getters load
 * lazily only for ON_FIRST_USE groups. LoadModel and LoadTexture check their dictionaries first
 * and store only non-null results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ResourceInfo
{
	/// <summary>
	/// Decides when a group's files are loaded: ON_START in Awake, ON_FIRST_USE by the getters on
	/// demand, and the ON_MANUAL values only through ManualLoad called with the same value.
	/// </summary>
	public enum LoadType
	{
		ON_START = 0,		// Scene Start
		ON_FIRST_USE,
		ON_MANUAL_0,		// Use ONLY ManualLoad
		ON_MANUAL_1,
		ON_MANUAL_2,
		ON_MANUAL_3,
		ON_MANUAL_4,
	};
	
	public LoadType _loadType;
	public string	_tag;
	public string 	_comment;
	public string[] _filenames;
	
	public int	ID	{ get { return _ID; } }
	public string	tag { get { return _tag; } }
	public string comment 	{ get { return _comment; } }
	
	/// <summary>
	/// -1 means no ID, and such groups are left out of the ID lookup built in Awake.
	/// </summary>
	public int 	_ID = -1;
	
	/// <summary>
	/// Runs parallel to _filenames with one slot per path, and stays null until the first Load or
	/// LoadAll. The getters use that null to tell a never-loaded group apart.
	/// </summary>
	protected Object[] _resources = null;
	public Object[] resources	{ get{ return _resources; } }
	
	protected void Init()
	{	
		// Allocates only once, so slots already loaded are kept on later calls.
		if(_resources == null)
		{
			_resources = new Object[_filenames.Length];
			for(int i = 0; i < _resources.Length; i++)
			{
				_resources[i] = null;
			}
		}
	}
	
	public void LoadAll()
	{
		Init();
		for(int i = 0; i < _filenames.Length; i++)
		{
			// An empty path keeps its slot null, and a filled slot is not loaded again.
			if(_filenames[i] != string.Empty && _resources[i] == null)
				_resources[i] = Resources.Load(_filenames[i]);
		}
	}
	
	public void Load(uint index)
	{
		Init();
		// An index past the end is ignored rather than thrown, leaving the slot as it was.
		if(index < _filenames.Length && _filenames[index] != string.Empty && _resources[index] == null)
			_resources[index] = Resources.Load(_filenames[index]);
	}
}

public class ResourceManager : MonoBehaviour
{
	public static ResourceManager instance;
	
	public ResourceInfo[] _resources;
	/// <summary>
	/// Maps ID to array index with the value boxed as uint, so readers must unbox it with a uint
	/// cast.
	/// </summary>
	protected Hashtable _sortById = new Hashtable();
	/// <summary>
	/// Keys are lower-cased tags; values are positions in _resources.
	/// </summary>
	protected Dictionary<string, uint> _sortByTag = new Dictionary<string, uint>();
	
	public ResourceManager() {}
	
/* static data*/
	protected static Dictionary<string, GameObject> _models = new Dictionary<string, GameObject>();
	/// <summary>
	/// These caches are static, so they outlive any one ResourceManager and are shared by all
	/// instances.
	/// </summary>
	protected static Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
	
	public static bool IsModelLoaded(string filename)
	{
		return _models.ContainsKey(filename);
	}
	
	public static void UnloadAll()
	{
		// Only empties the caches; unlike UnloadModels and UnloadTextures, it does not destroy the
		// cached objects.
		_models.Clear();
		_textures.Clear();
	}
	
	public static void UnloadModels()
	{
		foreach(GameObject gameObject in _models.Values)
		{
			Object.Destroy(gameObject);
		}
		_models.Clear();
	}
	
	public static void UnloadTextures()
	{
		foreach(Texture2D texture in _textures.Values)
		{
			Object.Destroy(texture);
		}
		_textures.Clear();
	}
	
	public static void UnloadTexture(string name)
	{
		// Drops the cache entry without destroying the texture.
		_textures.Remove(name);
	}
	
	public static GameObject LoadModel(string filename)
	{
		GameObject model = null;
		
		if(_models.TryGetValue(filename, out model))
		{
			return model;
		}
		
		// A failed load is not cached, so a missing path is tried again on every call.
		model = Resources.Load(filename, typeof(GameObject)) as GameObject;
		if(null != model)
		{
			_models.Add(filename, model);
		}
		
		return model;
	}
	
	public static bool IsTextureLoaded(string name)
	{
		return _textures.ContainsKey(name);
	}
	
	protected static string GetTextureName(string diffuse, params TextureBlendParam[] blends)
	{
		string textureName = diffuse;
		
		foreach(TextureBlendParam blend in blends)
		{
			// Appends each blend's mask and bracketed color, so the same diffuse with different
			// blends gets separate cache entries.
			textureName += string.Format("{0}[{1}]", blend.mask, blend.color.ToString());
		}
		
		return textureName;
	}
	
	public static Texture2D LoadTexture(string filename)
	{
		Texture2D texture = null;
		if(_textures.TryGetValue(filename, out texture))
		{
			return texture;
		}
		
		texture = TextureUtil.Load(filename);
		if(null != texture)
		{
			_textures.Add(filename, texture);
		}
		
		return texture;
	}
	
	public static Texture2D LoadTexture(string diffuse, params TextureBlendParam[] blends)
	{
		// With no blends the plain path is used as the key, sharing its entry with
		// LoadTexture(string).
		if(blends == null || blends.Length == 0) {
			return LoadTexture(diffuse);
		}
		
		string name = GetTextureName(diffuse, blends);
		Texture2D texture = null;
		if(_textures.TryGetValue(name, out texture))
		{
			return texture;
		}
		
		texture = TextureUtil.CreateTexture(diffuse, blends);
		if(null != texture)
		{
			_textures.Add(name, texture);
		}
		
		return texture;
	}
	
	void Awake()
	{
		instance = this;
		// Counts every group, including those with no ID or tag, so the stored values match array
		// positions.
		uint index = 0;
		foreach(ResourceInfo info in _resources)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_START)
			{
				info.LoadAll();
			}
			
			if(info.ID != -1)
			{
				// On a duplicate the first group keeps the ID; later ones are logged and cannot be
				// reached by that ID.
				if(_sortById.ContainsKey(info.ID))
				{
					Debug.LogError("ResourceManager - Conflict ID\nIndex : " + index.ToString()
						+ "\nID : " + info.ID.ToString()
						+ "\nComment : " + info.comment);
				}
				else
				{
					_sortById[info.ID] = index;
				}
			}
			
			if(info.tag.Length > 0)
			{
				// Lower-casing here and in the finders makes tag lookups case-insensitive.
				string tag = info.tag.ToLower();
				
				if(_sortByTag.ContainsKey(tag))
				{
					Debug.LogError("ResourceManager - Conflict Tag\nIndex : " + index.ToString()
						+ "\nTag : " + info.tag
						+ "\nComment : " + info.comment);
				}
				else
				{
					_sortByTag[tag] = index;
				}
			}
			
			++index;
		}
	}
	
	void Start () {
	}
	
	public void ManualLoad(ResourceInfo.LoadType loadType)
	{
		// ManualLoad cannot load start-time or first-use groups.
		if(loadType == ResourceInfo.LoadType.ON_START || loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			return;
		
		foreach(ResourceInfo info in _resources)
		{
			if(info._loadType == loadType)
				info.LoadAll();
		}
	}
	
	public Object GetResource(uint index)
	{
		if(index >= _resources.Length)
			return null;
		
		ResourceInfo info = _resources[index];
		// Null means the group was never loaded; only ON_FIRST_USE groups load slot 0 here, and
		// other groups return null.
		if(info.resources == null)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			{
				info.Load(0);
				return info.resources[0];
			}
			return null;
		}
		
		// Slot 0 can still be null after another slot was loaded or when its path is empty.
		if(info.resources[0] == null)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			{
				info.Load(0);
			}
		}
		
		return info.resources[0];
	}
	
	public Object GetRandomResource(uint index)
	{
		if(index >= _resources.Length)
			return null;
		
		ResourceInfo info = _resources[index];
		// The int overload of Random.Range excludes its max, so three paths give 0, 1 or 2.
		uint subIndex = (uint)Random.Range(0, info._filenames.Length);
		
		if(info.resources == null)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			{
				info.Load(subIndex);
				return info.resources[subIndex];
			}
			return null;
		}
		
		if(info.resources[subIndex] == null)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			{
				info.Load(subIndex);
			}
		}
		
		return info.resources[subIndex];
	}
	
	public Object[] GetResources(uint index)
	{
		if(index >= _resources.Length)
			return null;
		
		ResourceInfo info = _resources[index];
		// Other load types are returned as they are, possibly null or with null slots.
		if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
		{
			info.LoadAll();
		}
		
		return info.resources;
	}
	
	public Object GetResource(uint index, uint subIndex)
	{
		if(index >= _resources.Length)
			return null;
		ResourceInfo info = _resources[index];
				
		// An out-of-range subIndex returns null before anything is loaded.
		if(subIndex >= info._filenames.Length)
			return null;
		
		if(info.resources == null)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			{
				info.Load(subIndex);
				return info.resources[subIndex];
			}
			return null;
		}
		
		if(info.resources[subIndex] == null)
		{
			if(info._loadType == ResourceInfo.LoadType.ON_FIRST_USE)
			{
				info.Load(subIndex);
			}
		}
		
		return info.resources[subIndex];
	}
	
	public Object FindResourceWithTag(string tag)
	{
		return FindResourceWithTag(tag, 0);
	}
	public Object FindResourceWithTag(string tag, uint subIndex)
	{
		// Lower-cases the tag to match the keys stored in Awake.
		string lowerTag = tag.ToLower();
		if(!_sortByTag.ContainsKey(lowerTag))
			return null;
		
		uint index = _sortByTag[lowerTag];
		return GetResource(index, subIndex);
	}
	
	public Object[] FindResourcesWithTag(string tag)
	{
		string lowerTag = tag.ToLower();
		if(!_sortByTag.ContainsKey(lowerTag))
			return null;
		
		uint index = _sortByTag[lowerTag];
		return GetResources(index);
	}
	
	public Object FindResourceWithID(int id)
	{
		return FindResourceWithID(id, 0);
	}
	public Object FindResourceWithID(int id, uint subIndex)
	{
		if(!_sortById.ContainsKey(id))
			return null;
		
		uint index = (uint)_sortById[id];
		return GetResource(index, subIndex);
	}
	
	public Object GetRandomResourceWithID(int id)
	{
		if(!_sortById.ContainsKey(id))
			return null;
		
		uint index = (uint)_sortById[id];
		return GetRandomResource(index);
	}
	
	public Object GetRandomResourceWithTag(string tag)
	{
		string lowerTag = tag.ToLower();
		if(!_sortByTag.ContainsKey(lowerTag))
			return null;
		
		uint index = _sortByTag[lowerTag];
		return GetRandomResource(index);
	}
}
