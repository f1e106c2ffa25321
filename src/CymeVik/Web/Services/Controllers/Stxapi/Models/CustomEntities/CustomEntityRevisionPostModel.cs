namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// Body for adding a revision; SourceCustomEntityRevisionId names the revision it was copied
    /// from, if any.
    /// </summary>
    public class CustomEntityRevisionPostModel : CustomEntityRevisionModel
    {
        public int? SourceCustomEntityRevisionId { get; set; }

        /// <summary>
        /// A posted revision is new, so its own id is cleared.
        /// </summary>
        public CustomEntityRevisionModel ToRevisionModel()
        {
            return new CustomEntityRevisionModel
            {
                Id = 0,
                CustomEntityId = CustomEntityId,
                CustomEntityDefinitionId = CustomEntityDefinitionId,
                CreatedOnEncounterId = CreatedOnEncounterId,
                DataCompletionStatus = DataCompletionStatus,
                EffectiveDate = EffectiveDate,
                EndDate = EndDate,
                Locked = Locked,
                LastUpdateDate = LastUpdateDate,
                VariableGroupStatuses = VariableGroupStatuses,
                VariableValues = VariableValues
            };
        }
    }
}
