/*
 * Declares a callback that finds the IOrderable for an integer id.
 */
namespace CymeVik.Common.Core
{
	public delegate IOrderable OrderableLookupDelegate(int orderableId);
}
