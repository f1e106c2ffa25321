/*
 * Exposes subject-related entities as LINQ to SQL tables, from documents, intervals and queries to
 * reward card transactions and subject medications. Each property calls GetTable when read, and
 * the entity mapping comes from attributes on the entity classes through a mapping source shared
 * by every instance. The connection is either the one SqlConnectionFactory.Instance supplies or
 * one passed in by the caller.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.Documents;
using CymeVik.Business.Intervals;
using CymeVik.Business.Medications;
using CymeVik.Business.Projects;
using CymeVik.Business.Queries;
using CymeVik.Business.Rewards;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	[Serializable]
	public class SubjectDataContext : DataContext
	{
		/// <summary>
		/// Static, so all instances reuse one attribute mapping source instead of building the
		/// mapping again for each context.
		/// </summary>
		static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

		#region Constructors

		/// <summary>
		/// Uses the factory's connection; DebuggerNonUserCode lets the debugger step over these
		/// constructors.
		/// </summary>
		[DebuggerNonUserCode]
		public SubjectDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) { ; }

		/// <summary>
		/// Takes a caller-supplied connection instead of the factory's one.
		/// </summary>
		[DebuggerNonUserCode]
		public SubjectDataContext(SqlConnection connection) : base(connection, _sharedMappingSource) { ; }

		#endregion

		#region Table Objects

		/// <summary>
		/// Each table property calls GetTable on every access instead of caching the table in a
		/// field.
		/// </summary>
		public Table<Document> Document
		{
			get { return GetTable<Document>(); }
		}

		public Table<Interval> Interval
		{
			get { return GetTable<Interval>(); }
		}

		public Table<Medication> Medication
		{
			get { return GetTable<Medication>(); }
		}

		public Table<Project> Project
		{
			get { return GetTable<Project>(); }
		}

		public Table<Query> Query
		{
			get { return GetTable<Query>(); }
		}

		public Table<QueryRevision> QueryRevision
		{
			get { return GetTable<QueryRevision>(); }
		}

		public Table<FailedRewardCardTransaction> FailedRewardCardTransaction
		{
			get { return GetTable<FailedRewardCardTransaction>(); }
		}

		public Table<PendingRewardCardTransaction> PendingRewardCardTransaction
		{
			get { return GetTable<PendingRewardCardTransaction>(); }
		}

		public Table<RewardTransaction> RewardTransaction
		{
			get { return GetTable<RewardTransaction>(); }
		}

		public Table<RewardCardTransaction> RewardCardTransaction
		{
			get { return GetTable<RewardCardTransaction>(); }
		}

		public Table<RewardCardCredential> RewardCardCredential
		{
			get { return GetTable<RewardCardCredential>(); }
		}

		/// <summary>
		/// Maps the User entity of the Security namespace; Site below is qualified the same way.
		/// </summary>
		public Table<Security.User> User
		{
			get { return GetTable<Security.User>(); }
		}

		public Table<UserProjectSiteRole> UserProjectSiteRole
		{
			get { return GetTable<UserProjectSiteRole>(); }
		}

		public Table<Security.Site> Site
		{
			get { return GetTable<Security.Site>(); }
		}

		public Table<ProjectSubject> ProjectSubject
		{
			get { return GetTable<ProjectSubject>(); }
		}

		public Table<Subject> Subject
		{
			get { return GetTable<Subject>(); }
		}

		public Table<SubjectMedication> SubjectMedication
		{
			get { return GetTable<SubjectMedication>(); }
		}

		public Table<SubjectMedicationRevision> SubjectMedicationRevision
		{
			get { return GetTable<SubjectMedicationRevision>(); }
		}

		#endregion
	}
}
