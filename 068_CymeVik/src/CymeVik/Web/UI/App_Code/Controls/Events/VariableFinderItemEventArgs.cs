/*
 * Event data for a selection in a variable finder: an entity id, a search type and an optional
 * interval id, plus a MedicationEntityGroup supplied only by the four-argument constructor.
 */
using System;
using System.Web;

namespace CymeVik.Web.UI.App_Code.Controls.Events
{
	public class VariableFinderItemEventArgs : EventArgs
	{
		public MedicationEntityGroup EntityGroup { get; private set; }

		public int EntityId { get; private set; }

		public int? IntervalId { get; private set; }

		public VariableFinderSearchType SearchType { get; private set; }
		/// <summary>
		/// EntityGroup is not set here and keeps its type's default value.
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
