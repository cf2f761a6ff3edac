using System;
using UnityEngine;

/// <summary>
/// A rigid part attached under a named node of the character (parentNodeName) rather than merged
/// into its mesh; its texture is tinted the same way as a merged part's.
/// </summary>
[Serializable]
public class LinkModelElement : MultipartsElement
{
	public string parentNodeName = string.Empty;
	public string modelFilename = string.Empty;
	public string textureFilename = string.Empty;
	public string skinMaskFilename = string.Empty;
	public string variationMaskFilename = string.Empty;
	public Color variationColor;

	public override ElementType GetElementType()
	{
		return ElementType.LinkModel;
	}

	public override void SetLinkTarget(string name)
	{
		parentNodeName = name;
	}

	public override void SetModelFileName(string name)
	{
		modelFilename = name;
	}

	public override void SetTextureFileName(string name)
	{
		textureFilename = name;
	}

	public override void SetColorMask(string name)
	{
		skinMaskFilename = name;
	}

	public override void SetVariationMaskFilename(string name)
	{
		variationMaskFilename = name;
	}

	public override void SetVariationColor(Color color)
	{
		variationColor = color;
	}

	/// <summary>
	/// Loads the model and the tinted texture into ResourceManager's caches ahead of the build.
	/// </summary>
	public override void Preload(Color skinColor)
	{
		ResourceManager.LoadModel(modelFilename);
		Multiparts.LoadTexture(textureFilename, skinMaskFilename, skinColor, variationMaskFilename, variationColor);
	}
}
