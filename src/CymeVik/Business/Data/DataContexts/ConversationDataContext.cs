/*
 * Gives LINQ to SQL access to ConversationUser and ConversationMessageUser rows, either on the
 * default connection from SqlConnectionFactory or on a connection the caller passes in.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.Conversations;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	/// <summary>
	/// LINQ to SQL context over the conversation membership and per-user message tables.
	/// </summary>
	public class ConversationDataContext : DataContext
	{
		/// <summary>
		/// A single attribute mapping source shared by all instances, so the mapping read from the
		/// entity attributes is reused instead of rebuilt for each context.
		/// </summary>
		static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		[DebuggerNonUserCode]
		public ConversationDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) { ; }

		[DebuggerNonUserCode]
		public ConversationDataContext(SqlConnection connection) : base(connection, _sharedMappingSource) { ; }

		public Table<ConversationUser> ConversationUser
		{
			get { return GetTable<ConversationUser>(); }
		}

		public Table<ConversationMessageUser> ConversationMessageUser
		{
			get { return GetTable<ConversationMessageUser>(); }
		}
	}
}
