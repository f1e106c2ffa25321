/*
 * Gives LINQ to SQL access to the notification log, notification log archive, interval, project,
 * user and subject tables. Each property read fetches its table through GetTable. One constructor
 * takes its connection from SqlConnectionFactory; the other uses a connection the caller passes.
 * Both share one static mapping source.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.Batch;
using CymeVik.Business.Security;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	public class BatchDataContext : DataContext
	{
		[DebuggerNonUserCode]
		public BatchDataContext()
			: base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}
		
		[DebuggerNonUserCode]
		public BatchDataContext(SqlConnection connection)
			: base(connection, _sharedMappingSource)
		{
		}


		#region Properties

		public Table<NotificationLog> NotificationLog
		{
			get
			{
				return GetTable<NotificationLog>();
			}
		}

		public Table<NotificationLogArchive> NotificationLogArchive
		{
			get
			{
				return GetTable<NotificationLogArchive>();
			}
		}

		public Table<Intervals.Interval> Interval
		{
			get
			{
				return GetTable<Intervals.Interval>();
			}
		}

		public Table<Projects.Project> Project
		{
			get
			{
				return GetTable<Projects.Project>();
			}
		}

		public Table<Security.User> User
		{
			get
			{
				return GetTable<Security.User>();
			}
		}

		public Table<Subjects.Subject> Subject
		{
			get
			{
				return GetTable<Subjects.Subject>();
			}
		}
		
		#endregion


		#region Private data

		/// <summary>
		/// Static, so every context built here shares one attribute mapping model instead of
		/// building a new one per instance. Static initialization runs before any constructor uses
		/// it.
		/// </summary>
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		#endregion
		
	}
}
