/// <summary>
/// Serializable item id arrays per equipment slot, plus a skin value, which ToArray arranges into
/// an array indexed by eSlotIndex.
/// </summary>
[System.Serializable]
public class ZombieItemSet
{
	public int _skin;
	public int[] _head = null;
	public int[] _hair = null;
	public int[] _face = null;
	public int[] _shirts = null;
	public int[] _pants = null;
	public int[] _gloves = null;
	public int[] _shoes = null;
	public int[] _acc = null;

	/// <summary>
	/// The arrays are stored by reference, not copied. Slots without an array stay null, and _skin
	/// is not part of the result.
	/// </summary>
	public int[][] ToArray()
	{
		int[][] itemsBySlot = new int[(int)eSlotIndex.MAX][];
		itemsBySlot[(int)eSlotIndex.HEAD] = _head;	// Item_HeadDress
		itemsBySlot[(int)eSlotIndex.FACE] = _face;	// Item_Mask
		itemsBySlot[(int)eSlotIndex.HAIR] = _hair;	// Item_Hair
		itemsBySlot[(int)eSlotIndex.SHIRTS] = _shirts;	// Item_Tops
		itemsBySlot[(int)eSlotIndex.PANTS] = _pants;	// Item_Bottoms
		itemsBySlot[(int)eSlotIndex.GLOVES] = _gloves;	// Item_Glove
		itemsBySlot[(int)eSlotIndex.SHOES] = _shoes;	// Item_Shoes
		itemsBySlot[(int)eSlotIndex.ACC] = _acc;	// Item_Accesaries
		itemsBySlot[(int)eSlotIndex.HAIR] = _hair;	// Item_Hair
		return itemsBySlot;
	}
}
