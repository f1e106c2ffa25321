/*
 * Copies the two ids linking an interval to a custom entity definition from the business link. The
 * parameterless constructor leaves both ids at zero.
 */
using CymeVik.Business.Intervals;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// An interval on which a custom entity definition is reconciled.
    /// </summary>
    public class ReconciliationSummaryModel
    {
        public int IntervalId { get; set; }
        public int CustomEntityDefinitionId { get; set; }

        public ReconciliationSummaryModel() { }

        public ReconciliationSummaryModel(IntervalCustomEntityDefinition reconciliation)
        {
            IntervalId = reconciliation.IntervalId;
            CustomEntityDefinitionId = reconciliation.CustomEntityDefinitionId;
        }
    }
}
