/// <summary>
/// Costume slots of a random outfit (ZombieItemSet); MAX is the slot count and must stay last.
/// </summary>
public enum eSlotIndex
{
	HEAD,
	FACE,
	HAIR,
	SHIRTS,
	PANTS,
	GLOVES,
	SHOES,
	ACC,
	MAX
}
