/*
 * Plain data holder for a custom entity set, with a ToString that shows only its identifying ids.
 */
namespace CymeVik.Business.Encounters {
    using System;

    public class CustomEntitySet {
        public int CustomEntitySetId { get; set; }
        public int CustomEntityDefinitionId { get; set; }
        public int IntersectedEncounterId { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public Boolean Locked { get; set; }

        /// <summary>
        /// Project, subject and Locked are left out of the text.
        /// </summary>
        public override string ToString() {
            return String.Format("Id: {0}, DefinitionId: {1}, IntersectedEncounterId: {2}", CustomEntitySetId, CustomEntityDefinitionId, IntersectedEncounterId);
        }
    }
}
