using CymeVik.Business.Encounters;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// The custom entities of one definition as seen from one encounter, with a concurrency key
    /// over all of them.
    /// </summary>
    public class CustomEntitySetModel
    {
        public int Id { get; set; }
        public int CustomEntityDefinitionId { get; set; }
        public int IntersectedEncounterId { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public bool Locked { get; set; }
        public CustomEntitySetConcurrencyKeyModel ConcurrencyKey { get; set; }

        public CustomEntitySetModel() { }

        public CustomEntitySetModel(CustomEntitySet set)
        {
            Id = set.CustomEntitySetId;
            CustomEntityDefinitionId = set.CustomEntityDefinitionId;
            IntersectedEncounterId = set.IntersectedEncounterId;
            ProjectId = set.ProjectId;
            SubjectId = set.SubjectId;
            Locked = set.Locked;
        }
    }
}
