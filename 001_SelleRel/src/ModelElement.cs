using System;
using UnityEngine;

/// <summary>
/// A part built from a model file whose texture is tinted by the skin colour through the skin mask
/// and by the variation colour through the variation mask; merged or linked by the kinds below.
/// </summary>
[Serializable]
public abstract class ModelElement : MultipartsElement
{
	public string modelFilename = string.Empty;
	public string textureFilename = string.Empty;
	public string skinMaskFilename = string.Empty;
	public string variationMaskFilename = string.Empty;
	public Color variationColor;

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
	/// Loads the model and the tinted texture into ResourceManager's caches, so a later build with
	/// the same skin colour finds them ready.
	/// </summary>
	public override void Preload(Color skinColor)
	{
		ResourceManager.LoadModel(modelFilename);
		Multiparts.LoadTexture(textureFilename, skinMaskFilename, skinColor, variationMaskFilename, variationColor);
	}
}
