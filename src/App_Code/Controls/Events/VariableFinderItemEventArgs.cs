/*
 * Event data for an item chosen in a variable finder: the entity id, the search type, an optional
 * interval id and, through the second constructor only, a medication entity group. All values are
 * fixed at construction.
 */
using System;
using CymeVik.Web.UI.App_Code.Controls.Events;

namespace App_Code.Controls.Events
{
    public class VariableFinderItemEventArgs : EventArgs
    {
        public MedicationEntityGroup EntityGroup { get; private set; }

        public int EntityId { get; private set; }

        public int? IntervalId { get; private set; }

        public VariableFinderSearchType SearchType { get; private set; }

        /// <summary>
        /// Leaves EntityGroup at its default value.
        /// </summary>
        public VariableFinderItemEventArgs(int entityId, VariableFinderSearchType entityType, int? intervalId)
        {
            EntityId = entityId;
            SearchType = entityType;
            IntervalId = intervalId;
        }

        public VariableFinderItemEventArgs(int entityId, VariableFinderSearchType entityType, MedicationEntityGroup category, int? intervalId)
        {
            EntityId = entityId;
            SearchType = entityType;
            EntityGroup = category;
            IntervalId = intervalId;
        }
    }
}
