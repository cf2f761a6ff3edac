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
	/// Builds one array per slot, indexed by eSlotIndex and sized to MAX. Slots with no field here
	/// stay null.
	/// </summary>
	public int[][] ToArray()
	{
		int[][] array = new int[(int)eSlotIndex.MAX][];
		array[(int)eSlotIndex.HEAD] = _head;	// Item_HeadDress
		array[(int)eSlotIndex.FACE] = _face;	// Item_Mask
		array[(int)eSlotIndex.HAIR] = _hair;	// Item_Hair
		array[(int)eSlotIndex.SHIRTS] = _shirts;	// Item_Tops
		array[(int)eSlotIndex.PANTS] = _pants;	// Item_Bottoms
		array[(int)eSlotIndex.GLOVES] = _gloves;	// Item_Glove
		array[(int)eSlotIndex.SHOES] = _shoes;	// Item_Shoes
		array[(int)eSlotIndex.ACC] = _acc;	// Item_Accesaries
		array[(int)eSlotIndex.HAIR] = _hair;	// Item_Hair
		return array;
	}
}
