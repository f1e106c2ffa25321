/*
 * Plain data holder of ids, a reconciled flag and a last-update time, with a ToString that prints
 * all five values.
 */
using System;

namespace CymeVik.Business.Encounters {
    public class CustomEntitySetConcurrencyData {
        public int      CustomEntityDefinitionId { get; set; }
        public int      IntersectedEncounterId   { get; set; }
        public int      CustomEntityId           { get; set; }
        public bool     Reconciled               { get; set; }
        public DateTime LastUpdateDate           { get; set; }

        public override string ToString() {
            // LastUpdateDate is formatted with the current culture's default date and time
            // pattern.
            return String.Format("DefinitionId: {0}, CustomEntityId: {1}, IntersectedEncounterId: {2}, IsReconciled: {3}, LastUpdateDate: {4}",
                CustomEntityDefinitionId, CustomEntityId, IntersectedEncounterId, Reconciled, LastUpdateDate);
        }
    }
}
