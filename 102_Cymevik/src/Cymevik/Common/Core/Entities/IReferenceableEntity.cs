/*
 * A coded entity that also carries a settable HasData flag.
 */
namespace CymeVik.Common.Core.Entities
{
	public interface IReferenceableEntity : ICodedEntity
	{
		bool HasData { get; set; }
	}
}
