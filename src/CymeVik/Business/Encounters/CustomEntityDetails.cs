/*
 * Plain data holder that pairs a custom entity's own fields with the fields of one revision. It
 * has no behaviour, and every value is set by whoever creates it.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Encounters {
    public class CustomEntityDetails {
        public int                    ProjectId                { get; set; }
        public int                    SubjectId                { get; set; }
        public int                    CustomEntityId           { get; set; }
        public int                    CustomEntityDefinitionId { get; set; }
        public DateTime?              OpenEffectiveDate        { get; set; }
        public DateTime?              CloseEffectiveDate       { get; set; }
        public DataCompletionStatus   DataCompletionStatus     { get; set; }
        public bool                   Locked                   { get; set; }
        /// <summary>
        /// This is not nullable, so if it is never set it stays DateTime.MinValue.
        /// </summary>
        public DateTime               AggregateLastUpdateDate  { get; set; }
        public HistoryTrackingType    HistoryTrackingType      { get; set; }
        /// <summary>
        /// The Revision-prefixed properties are all nullable, so any of them can be left empty
        /// while the entity's own fields are filled.
        /// </summary>
        public int?                   CustomEntityRevisionId   { get; set; }
        public DataCompletionStatus?  RevisionDataCompletionStatus { get; set; }
        public int?                   RevisionCreatedOnEncounterId { get; set; }
        public DateTime?              RevisionEffectiveDate      { get; set; }
        public DateTime?              RevisionEndDate          { get; set; }
        public bool?                  RevisionLocked           { get; set; }
    }
}
