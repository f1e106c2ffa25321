namespace CymeVik.Common.Core.Entities
{
	/// <summary>
	/// Sits between IEntity and ICodedEntity and adds only Description.
	/// </summary>
	public interface IDescriptiveEntity : IEntity
	{
		///<summary>The description of this object.</summary>
		string Description { get; }
	}
}
