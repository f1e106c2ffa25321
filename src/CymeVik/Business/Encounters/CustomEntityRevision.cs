/*
 * Plain data holder for one revision of a custom entity, carrying both its own revision id and the
 * custom entity id.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Encounters {
    public class CustomEntityRevision {
        public int                  CustomEntityRevisionId { get; set; }
        public int                  CustomEntityId         { get; set; }
        public DataCompletionStatus DataCompletionStatus   { get; set; }
        public int?                 CreatedOnEncounterId   { get; set; }
        public DateTime             EffectiveDate          { get; set; }
        /// <summary>
        /// EndDate may be null, but EffectiveDate cannot; an unset EffectiveDate reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime?            EndDate                { get; set; }
        public bool                 Locked                 { get; set; }
        public DateTime             LastUpdateDate         { get; set; }
    }
}
