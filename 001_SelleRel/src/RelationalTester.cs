/// <summary>
/// Compares two integers with a relation chosen at run time, by looking up a comparison function in
/// a table indexed by eRelationType.
/// </summary>
public class RelationalTester {
	public enum eRelationType {
		Equal,
		NotEqual,
		Less,
		LessEqual,
		Greater,
		GreaterEqual,
		/// <summary>
		/// Not a relation; its value sizes the function table.
		/// </summary>
		RelationTypeCount
	}
	
	protected delegate bool Tester( int l, int r );
	protected static readonly int _numRelationType = ( int )eRelationType.RelationTypeCount;
	protected static bool _inited;
	protected static Tester[] _funcs;
	
	public static bool Test( eRelationType type, int l, int r ) {
		// Init must have run first, or _funcs is still null.
		return _funcs[ ( int )type ]( l, r );
	}
	public static void Init() {
		if( _inited ) {
			return;
		}
		_funcs = new Tester[ _numRelationType ];
		// Slots follow the enum order, so a new relation needs both an enum value before
		// RelationTypeCount and a slot here.
		_funcs[ 0 ] = Equal;
		_funcs[ 1 ] = NotEqual;
		_funcs[ 2 ] = Less;
		_funcs[ 3 ] = LessEqual;
		_funcs[ 4 ] = Greater;
		_funcs[ 5 ] = GreaterEqual;
		
		_inited = true;
	}
	
	public static bool Equal( int l, int r ) {
		return ( l == r );
	}
	
	public static bool NotEqual( int l, int r ) {
		return !( l == r );
	}
	
	public static bool Less( int l, int r ) {
		return ( l < r );
	}
	
	public static bool LessEqual( int l, int r ) {
		return ( l <= r );
	}
	
	public static bool Greater( int l, int r ) {
		return ( l > r );
	}
	
	public static bool GreaterEqual( int l, int r ) {
		return ( l >= r );
	}
}
