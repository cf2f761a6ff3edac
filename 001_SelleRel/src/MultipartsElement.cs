/*
 * Part descriptions read by Multiparts: an abstract base carrying a type tag and no-op setters
 * that subclasses override, plus a skin color element.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class MultipartsElement 
{
	 public enum ElementType
	{
		SkinColor,
		MergeModel,
		LinkModel,
	}
	
	
	/// <summary>
	/// Multiparts tests this tag before casting, so it must match the subclass.
	/// </summary>
	public abstract ElementType GetElementType();

	#region Common
	
    /// <summary>
    /// Base setters do nothing, so calling one a subclass doesn't support has no effect.
    /// </summary>
    public virtual void SetLinkTarget(string name)
    {
    }
    
    public virtual void SetModelFileName(string name)
    {
    }
    
    public virtual void SetTextureFileName(string name)
    {
    }
	
	#endregion
	
	
	#region MergeModel, LinkModel
	
	public virtual void SetColor(Color color)
	{
	}
	
	public virtual void SetColorMask(string name)
	{
	}

	public virtual void SetVariationMaskFilename(string name)
	{
	}

	public virtual void SetVariationColor(Color color)
	{
	}

	#endregion

	public virtual void Preload (Color skinColor)
	{
	}
	

}

[Serializable]
public class SkinColorElement : MultipartsElement 
{
	public Color skinColor;
	public override ElementType GetElementType()
	{
		return ElementType.SkinColor;
	}
	
	/// <summary>
	/// Stores the color that RefreshSkinColor copies into the character's skin tint.
	/// </summary>
	public override void SetColor(Color color)
	{
		skinColor = color;
	}
	
	public override string ToString()
	{
		string str = GetElementType().ToString() + "\n";
		str += "Color : " + skinColor.ToString() + "\n";
		
		return str;
	}
}
