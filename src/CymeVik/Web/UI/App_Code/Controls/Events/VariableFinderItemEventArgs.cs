/*
 * Event data naming one found entity: its id, the search type it came from, an optional interval
 * id and, when given, a medication entity group.
 */
using System;

namespace CymeVik.Web.UI.App_Code.Controls.Events
{
	public class VariableFinderItemEventArgs : EventArgs
	{
        public MedicationEntityGroup EntityGroup { get; private set; }
		public int EntityId { get; private set; }
        public int? IntervalId { get; private set; }
		public VariableFinderSearchType SearchType { get; private set; }

		/// <summary>
		/// EntityGroup stays at its type's default here; only the four-argument overload sets it.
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
