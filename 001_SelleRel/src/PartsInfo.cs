/*
 * Inspector entry for one body part. ToElement turns it into the matching MultipartsElement, and
 * ToString describes it as text.
 */
using UnityEngine;

[System.Serializable]
public class PartsInfo
{
	public MultipartsElement.ElementType	_Type = MultipartsElement.ElementType.SkinColor;

	public string		_LinkTarget;
	public string		_Model;
	public string		_Texture;
	public Color		_Color;
	public string		_ColorMask;

	public Color		_Variation;
	public string		_VariationMask;


	public MultipartsElement  ToElement()
	{
		MultipartsElement	elem = null;

		switch (_Type)
		{
		case MultipartsElement.ElementType.LinkModel:
			// Link and merge entries with an empty _Model give a null element. SkinColor always
			// creates one, and any other type gives null.
			if (0 < _Model.Length)
			{
				elem = new LinkModelElement();
			}
			break;

		case MultipartsElement.ElementType.MergeModel:
			if (0 < _Model.Length)
			{
				elem = new MergeModelElement();
			}
			break;

		case MultipartsElement.ElementType.SkinColor:
			elem = new SkinColorElement();
			break;
		}

		// Every field is copied to the element, including ones its type may not use.
		if (null != elem)
		{
			elem.SetLinkTarget(_LinkTarget);
			elem.SetModelFileName(_Model);
			elem.SetTextureFileName(_Texture);
			elem.SetColor(_Color);
			elem.SetColorMask(_ColorMask);
			elem.SetVariationColor(_Variation);
			elem.SetVariationMaskFilename(_VariationMask);
		}

		return elem;
	}

	public override string ToString()
	{
		string	ret;

		// Both methods read .Length on the string fields, so those must not be null. Only
		// non-empty fields are listed, colour only for SkinColor, and the variation fields never.
		ret = _Type.ToString() + "\n";
		if (0 < _LinkTarget.Length)
		{
			ret += "Link Target : " + _LinkTarget + "\n";
		}
		if (0 < _Model.Length)
		{
			ret += "Model : " + _Model + "\n";
		}
		if (0 < _Texture.Length)
		{
			ret += "Texture : " + _Texture + "\n";
		}
		if (0 < _ColorMask.Length)
		{
			ret += "Color Mask : " + _ColorMask + "\n";
		}
		if (MultipartsElement.ElementType.SkinColor == _Type)
		{
			ret += "Color : " + _Color.ToString() + "\n";
		}

		return ret;
	}
}
