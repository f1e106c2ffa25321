/*
 * Extends descriptive entities with public and published flags and a project name.
 */
namespace CymeVik.Common.Core.Entities
{
    public interface IPublishableEntity : IDescriptiveEntity
    {
        bool IsPublic { get; set; }
        bool IsPublished { get; set; }
        string ProjectName { get; set; }
    }
}
