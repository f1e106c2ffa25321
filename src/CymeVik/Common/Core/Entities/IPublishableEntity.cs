/*
 * A descriptive entity with settable public and published flags and a project name.
 */
namespace CymeVik.Common.Core.Entities;

public interface IPublishableEntity : IDescriptiveEntity
{
	public bool IsPublic { get; set; }
	public bool IsPublished { get; set; }
	public string ProjectName { get; set; }
}
