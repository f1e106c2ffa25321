namespace CymeVik.Common.Core.Entities
{
	/// <summary>
	/// Adds Code to the Name and Description inherited through IDescriptiveEntity.
	/// </summary>
	public interface ICodedEntity : IDescriptiveEntity
	{
		///<summary>The code for this entity.</summary>
		string Code { get; }
	}
}
