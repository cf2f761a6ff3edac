using System;

/// <summary>
/// A part whose skinned mesh is merged into the character's one mesh and texture atlas.
/// </summary>
[Serializable]
public class MergeModelElement : ModelElement
{
	public override ElementType GetElementType()
	{
		return ElementType.MergeModel;
	}
}
