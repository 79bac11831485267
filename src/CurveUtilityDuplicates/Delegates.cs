/*
 * Declares two parameterless delegate types. Nothing here runs; the types only give other code
 * shared names.
 */
namespace CurveUtilityDuplicates
{
	public delegate bool EmptyBool(); // Custom delegate to avoid GC allocations
	/// <summary>
	/// Same shape as EmptyBool but returns nothing; any method or lambda with no parameters and no
	/// result converts to it.
	/// </summary>
	public delegate void EmptyVoid();
}
