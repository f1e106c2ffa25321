/*
 * Trigger action that opens a query. The constructor stores the name, description and reason.
 * Execute builds a new Query for the given variable, using the encounter-based constructor when an
 * encounter id is given, then records an Opened history entry. The created Query is then available
 * through the Query property.
 */
using System;
using CymeVik.Business.QueryNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Triggers
{
	public sealed class QueryTriggerAction : ITriggerAction
	{
		#region Member Variables
		private readonly int _userId;
		#endregion Member Variables

		#region Properties
		public string QueryName { get; private set; }
		public string Description { get; private set; }
		public int ReasonId { get; private set; }

		public Query Query { get; private set; }
		public QueryReason Reason { get { return (QueryReason)ReasonId; } }
		public string OtherReason { get; private set; }

		#endregion Properties

		#region Constructor
		public QueryTriggerAction(int userId, string queryName, string description, QueryReason reason, string otherReason)
		{
			_userId = userId;
			QueryName = queryName;
			Description = description;
			ReasonId = (int)reason;
			OtherReason = otherReason;
		}
		#endregion Constructor

		#region Public Methods
		public void Execute(int projectId, int subjectId, int? encounterId, int variableId)
		{
			// A null encounterId selects the constructor without an encounter, so EncounterId
			// stays null on the query.
			if (encounterId.HasValue)
			{
				this.Query = new Query(_userId, projectId, subjectId, encounterId.Value, variableId);
			}
			else
			{
				this.Query = new Query(_userId, projectId, subjectId, variableId);
			}

			// The history entry uses the query's issuer as its user. Its QueryId is filled in
			// later, when the query's id is assigned.
			this.Query.AddHistory(QueryStatus.Opened, this.Reason, this.OtherReason);
		}

		public void Persist(Transaction transaction)
		{
			throw new NotSupportedException();

		}
		#endregion Public Methods
	}
}
