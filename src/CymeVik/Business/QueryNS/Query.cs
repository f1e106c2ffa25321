using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.QueryNS
{
	/// <summary>
	/// Class representing a query, which is a question about the data that has
	/// been sent to the client.
	/// </summary>
	public class Query
	{
		/// <summary>
		/// A query's change history; ActiveHistory treats the newest entry as current.
		/// </summary>
		private List<QueryHistory> _history = new List<QueryHistory>();

		private bool _isUpdate;
		private string _description;
		private int _queryId;
		private string _queryName;
		private int _statusId;

		/// <summary>
		/// Constructor intended for use when inserting a new query tied to a specific x-sectional variable
		/// </summary>
		/// <param name="issuerUserId">The userId of the client user</param>
		/// <param name="projectId">The projectId containing the variable</param>
		/// <param name="subjectId">The subjectId containing the variable</param>
		/// <param name="variableId">The variableId being queried</param>
		public Query(int issuerUserId, int projectId, int subjectId, int variableId)
		{
			IssuerUserId = issuerUserId;
			ProjectId = projectId;
			SubjectId = subjectId;
			VariableId = variableId;

			// for a new query...
			InitializeNewQuery();
		}

		/// <summary>
		/// Constructor intended for use when inserting a new query tied to a specific encounter-based variable
		/// </summary>
		/// <param name="issuerUserId">The userId of the client user</param>
		/// <param name="projectId">The projectId containing the variable</param>
		/// <param name="subjectId">The subjectId containing the variable</param>
		/// <param name="encounterId">The encounterId of the variable</param>
		/// <param name="variableId">The variableId being queried</param>
		public Query(int issuerUserId, int projectId, int subjectId, int encounterId, int variableId)
		{
			IssuerUserId = issuerUserId;
			ProjectId = projectId;
			SubjectId = subjectId;
			EncounterId = encounterId;
			VariableId = variableId;

			// for a new query...
			InitializeNewQuery();
		}

		/// <summary>
		/// The entry is stamped with the issuer's id and local time; its QueryId is set later
		/// through the QueryId setter.
		/// </summary>
		public void AddHistory(QueryStatus status, QueryReason reason, string otherReason)
		{
			History.Add(new QueryHistory(IssuerUserId, DateTime.Now, status, reason, otherReason));
		}

		internal Query()
		{
		}

		public QueryHistory ActiveHistory
		{
			get
			{
				// Sorts the stored list in place, newest first, and changes its order for every
				// caller; throws if the history is empty.
				History.Sort(QueryHistory.CompareEventDateDescending);
				return History[0]; 
			}
		}

		public string Description
		{
			get => _description;
			set
			{
				// Empty and null are treated the same, so setting "" on a null description does
				// not mark the query as changed.
				var newValue = string.IsNullOrEmpty(value) ? null : value;
				if (_description != newValue)
				{
					IsUpdate = true;
				}
				_description = newValue;
			}
		}

		public DateTime? EncounterDate { get; internal set; }

		public int? EncounterId { get; internal set; }

		public List<QueryHistory> History
		{
			get => _history;
			set => _history = value;
		}

		public string IntervalName { get; internal set; }

		public bool IsAutoQuery { get; set; }

		public int? IssuerUserId { get; internal set; }

		public DateTime? LastUpdateDate { get; set; }

		#region class ClassMetadata

		public class ClassMetadata
		{
			#region Singleton
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance => _instance;

			private ClassMetadata() { }
			#endregion Singleton

			public PropertyMetadata Description = new PropertyMetadata("Description", false, 0, typeof(string));
			public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int));
			public PropertyMetadata IsAutoQuery = new PropertyMetadata("IsAutoQuery", true, null, typeof(bool));
			public PropertyMetadata IssuerUserId = new PropertyMetadata("IssuerUserId", false, null, typeof(int));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
			public PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof(int));
			public PropertyMetadata QueryName = new PropertyMetadata("QueryName", true, 250, typeof(string));
			public PropertyMetadata StatusId = new PropertyMetadata("StatusId", true, null, typeof(int));
			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int));
			public PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, null, typeof(int));
		}
		#endregion

		public ClassMetadata Metadata => ClassMetadata.Instance;

		public int ProjectId { get; internal set; }

		public int QueryId
		{
			get => _queryId;
			internal set
			{
				_queryId = value;
				// update all histories to show the correct queryId
				// (when we're inserting the query, all the histories to not yet have the queryId when they are added to the list)
				foreach (var history in _history)
				{
					// Histories added before the insert get the new id here, so the id must be
					// assigned after all histories are added.
					history.QueryId = value;
				}
			}
		}

		public string QueryName
		{
			get => _queryName;
			set
			{
				var newValue = string.IsNullOrEmpty(value) ? null : value;
				if (_queryName != newValue)
				{
					IsUpdate = true;
				}
				_queryName = newValue;
			}
		}

		public QueryStatus Status
		{
			get => (QueryStatus)StatusId;
			// Goes through StatusId, so setting Status also marks the query as changed.
			private set => StatusId = (int) value;
		}

		public int StatusId
		{
			get => _statusId;
			set
			{
				if (_statusId != value)
				{
					IsUpdate = true;
				}
				_statusId = value;
			}
		}

		public int SubjectId { get; internal set; }

		public string VariableGroupName { get; internal set; }

		public int VariableId { get; internal set; }

		public string VariableName { get; internal set; }

		internal bool IsInsert { get; private set; }

		/// <summary>
		/// A query with no id yet (0 or less) never reports an update; IsInsert covers it instead.
		/// </summary>
		internal bool IsUpdate { get => (QueryId > 0) && _isUpdate; private set => _isUpdate = value; }

		/// <summary>
		/// Called once the changes are saved, so the same changes are not written again.
		/// </summary>
		internal void Reset()
		{
			IsInsert = false;
			IsUpdate = false;
		}

		private void InitializeNewQuery()
		{
			IsInsert = true;
			// Sets IsUpdate, but that has no effect until QueryId is positive.
			Status = QueryStatus.Opened;
		}
	}
}
