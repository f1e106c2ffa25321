/*
 * Builds the API view of a custom entity definition from a business Interval. It copies the scalar
 * settings, turns LastUpdateDate into a timestamp string used as ConcurrencyKey, and wraps each
 * child collection in its own model. A null child collection becomes an empty sequence rather than
 * null, and a missing interval expression leaves IntervalExpression null. The parameterless
 * constructor leaves every property at its default.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Intervals;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    public class CustomEntityDefinitionModel
    {
        #region Properties
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool Closable { get; set; }

        // win32 color format eg "255,255,125"
        public string Background { get; set; }

        public string Foreground { get; set; }
        public int DisplayOrder { get; set; }
        public HistoryTrackingType HistoryTrackingType { get; set; }

        public int CreateDays { get; set; }
        /// <summary>
        /// Nullable, so a definition can carry no create rule, and likewise no edit rule below; the
        /// view rule always has a value.
        /// </summary>
        public SubjectEncounterRule? CreateRule { get; set; }
        public int EditHours { get; set; }
        public SubjectEncounterRule? EditRule { get; set; }
        public int ViewHours { get; set; }
        public SubjectEncounterRule ViewRule { get; set; }

        public string SubjectDataEntryInstructionTemplate { get; set; }
        public string ConcurrencyKey { get; set; }

        public IEnumerable<ReconciliationSummaryModel> ReconciliationIntervals { get; set; }
        public IEnumerable<IntervalVariableSettingModel> VariableSettings { get; set; }
        public IEnumerable<IntervalVariableGroupModel> VariableGroups { get; set; }
        public ScriptModel IntervalExpression { get; set; }

        #endregion

        public CustomEntityDefinitionModel() { }

        public CustomEntityDefinitionModel(Interval interval)
        {
            Id = interval.IntervalId;
            Name = interval.IntervalName;
            Active = interval.IsActive;
            Closable = interval.Closable;
            Background = interval.Background;
            Foreground = interval.Foreground;
            // DisplayOrder is cast explicitly because the model exposes it as a plain int.
            DisplayOrder = (int)interval.DisplayOrder;
            HistoryTrackingType = interval.HistoryTrackingType;

            CreateDays = interval.EncounterSubjectCreateDays;
            CreateRule = interval.EncounterSubjectCreateRule;
            EditHours = interval.EncounterSubjectEditHours;
            EditRule = interval.EncounterSubjectEditRule;
            ViewHours = interval.EncounterSubjectViewHours;
            ViewRule = interval.EncounterSubjectViewRule;

            SubjectDataEntryInstructionTemplate = interval.SubjectDataEntryInstructionTemplate;

            // The same ToTimestamp encoding is reversed by ParseTimestamp in
            // CustomEntityModel.ToBusinessObject, so the string must round-trip unchanged.
            ConcurrencyKey = interval.LastUpdateDate.ToTimestamp();

            if (interval.IntervalExpression != null)
                IntervalExpression = new ScriptModel(interval.IntervalExpression);

            // These Select calls are deferred: the child models are built anew each time the
            // sequence is enumerated, and they read the interval's collections at that moment, not
            // at construction. The `?? Enumerable.Empty` fallback means callers can enumerate
            // without a null check.
            ReconciliationIntervals = interval.Reconciliations?.Select(i => new ReconciliationSummaryModel(i)) ?? Enumerable.Empty<ReconciliationSummaryModel>();
            VariableSettings = interval.IntervalVariableSettings?.Select(v => new IntervalVariableSettingModel(v)) ?? Enumerable.Empty<IntervalVariableSettingModel>();
            VariableGroups = interval.VariableGroups?.Select(vg => new IntervalVariableGroupModel(vg)) ?? Enumerable.Empty<IntervalVariableGroupModel>();
        }
    }
}
