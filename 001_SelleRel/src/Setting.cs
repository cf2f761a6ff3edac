/*
 * Loads an encrypted XML resource, decrypts it with Zml, and builds a tree of named nodes that
 * callers query by slash-separated path. The lazily created singleton keeps the tree until Clear
 * drops it, and the next access to instance then reloads the resource. A lookup turns the path
 * into a stack of names and walks down from the root, and the typed getters parse the string found
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Setting
{
	public class Node
	{
		protected string _value;
		protected Dictionary<string, Node> _nodes = new Dictionary<string, Node>();
		
		public Node()
		{}
		
		/// <summary>
		/// Reads until this node's end tag: each child element becomes a child node parsed
		/// recursively, and text or CDATA becomes the value. Two sibling elements with the same
		/// name make Add throw.
		/// </summary>
		public void ParseXml(XmlReader reader)
		{
			while(reader.Read())
			{
				switch(reader.NodeType)
				{
				case XmlNodeType.Element:
					Node node = new Node();
					_nodes.Add(reader.Name, node);
					node.ParseXml(reader);
					break;
				case XmlNodeType.Text:
					_value = reader.Value;
					break;
				case XmlNodeType.CDATA:
					_value = reader.Value;
					break;
				case XmlNodeType.EndElement:
					return;
				}
			}
		}

		/// <summary>
		/// Pops one name per level, so an unknown name throws KeyNotFoundException.
		/// </summary>
		public string GetValue(Stack address)
		{
			if(address.Count == 0)
				return _value;
			
			string token = (string)address.Pop();
			
			return _nodes[token].GetValue(address);
		}
		
		// for debug
		public string ToDebugString(string nodeName, int tab = 0)
		{
			string debugString = string.Empty;
			for(int i = 0; i < tab; ++i)
			{
				debugString += "\t";
			}
			
			debugString += nodeName;
			debugString += " = ";
			debugString += _value;
			debugString += "\n";
				
			foreach(KeyValuePair<string, Node> pair in _nodes)
			{
				debugString += pair.Value.ToDebugString(pair.Key, tab+1);
			}
			
			return debugString;
		}
	};
	
	protected Node	_root = new Node();
	
	const string	filePath = "Platform/buildinfo";

	private Setting()
	{
		string data;
		
		TextAsset setting = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		data = Zml.LoadZml(setting.bytes);

	    using (System.IO.StringReader stringReader = new System.IO.StringReader(data))
	    using (XmlReader reader = XmlReader.Create(stringReader))
	    {
	        _root.ParseXml(reader);
	    }
	}
	
	protected static Setting _instance = null;
	public static Setting instance
	{
		get
		{
			if (_instance == null)
				_instance = new Setting();
			return _instance;
		}
	}
	
	public static void Clear()
	{
		_instance = null;
	}
	
	public string GetStringValue(string key)
	{
		// key = path
		// parse key
		
		string[]	addressPart = key.Split('/');
		Stack		address		= new Stack();
		
		// Stops before index 0, so the first segment is dropped: "/a/b" splits to "", "a", "b",
		// and a is popped before b.
		for(int i = addressPart.Length - 1;i > 0;--i)
		{
			address.Push(addressPart[i]);
		}
		
		return _root.GetValue(address);
	}
	
	public int GetIntValue(string key)
	{
		int	result;
		// A value that fails to parse leaves the default, so it reads as 0 here and as false
		// below.
		int.TryParse(GetStringValue(key), out result);
		return result;
	}
	
	public bool GetBoolValue(string key)
	{
		bool result;
		bool.TryParse(GetStringValue(key), out result);
		return result;
	}
}
