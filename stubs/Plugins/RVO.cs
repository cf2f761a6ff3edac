// Stand-in for the RVO2 crowd-simulation library: the game only imports its namespace.
namespace RVO
{
	internal static class Library
	{
	}
}
