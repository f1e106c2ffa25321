/*
 * Contract for enum-like objects that expose a numeric Id and a Name.
 */
namespace CymeVik.Common.Core.Enums
{
	public interface ITypeSafeEnum
	{
		int Id { get; }

		string Name { get; }
	}
}
