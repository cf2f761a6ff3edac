/*
 * Toggle button that also recolors child SpriteTexts per toggle state. At Start, each text joins
 * the first parameter group whose NameContains appears in its name. Each state change then applies
 * that group's color for the state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpriteTextStateToggleBtn : UIStateToggleBtn
{
	[System.Serializable]
	public class SpriteTextColorParam
	{
		public string	NameContains;
		public Color[]	Colors;
		
		/// <summary>
		/// Not serialized, so the list is rebuilt from the children in Start.
		/// </summary>
		[System.NonSerialized]
		protected List<SpriteText>	_Sprites = new List<SpriteText>();
		public List<SpriteText>	sprites { get { return _Sprites; } }
		
		public void AddSprite(SpriteText s)
		{
			sprites.Add(s);
		}
		
		public void SetToggleState(int s)
		{
			// States beyond the Colors array leave the texts' colors unchanged.
			if( s >= Colors.Length )				return;
			Color c = Colors[s];
			
			foreach( SpriteText text in sprites )
			{
				text.SetColor(c);
			}
		}
	}

	public SpriteTextColorParam[]	_params;
	
	protected override void Start ()
	{
		base.Start();
		
		if( null != _params )
		{
			SpriteText[] texts = GetComponentsInChildren<SpriteText>();
			
			foreach( SpriteText text in texts )
			{
				foreach( SpriteTextColorParam param in _params )
				{
					if( text.name.Contains(param.NameContains) )
					{
						param.AddSprite(text);
						break;
					}
				}
			}
		}
	}
	
	public override void SetToggleState(int s)
	{
		base.SetToggleState(s);

		if( null != _params )
		{
			foreach( SpriteTextColorParam param in _params )
			{
				param.SetToggleState(s);
			}
		}
	}
}
