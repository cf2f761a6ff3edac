using System;

/// <summary>
/// A rigid part attached under a named node of the character (parentNodeName) rather than merged
/// into its mesh; its texture is tinted the same way as a merged part's.
/// </summary>
[Serializable]
public class LinkModelElement : ModelElement
{
	public string parentNodeName = string.Empty;

	public override ElementType GetElementType()
	{
		return ElementType.LinkModel;
	}

	public override void SetLinkTarget(string name)
	{
		parentNodeName = name;
	}
}
