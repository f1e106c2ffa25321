/*
 * Maps one row of dbo.UserRoleProjectSite, which links a user, role, project and site, through
 * LINQ to SQL attributes. All four int columns together form the composite primary key. Each
 * setter acts only when the value differs, raising the property-changing notice before the
 * assignment and the changed notice after it. ClassMetadata exposes one shared description entry
 * per mapped column. Clone and Reset support copying a row and clearing its modified state.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Security
{
	[Table(Name = "dbo.UserRoleProjectSite")]
#pragma warning disable 660,661
	public class UserRoleProjectSite : PersistenceBase
#pragma warning restore 660,661
	{
		private int _userId;
		private int _roleId;
		private int _projectId;
		private int _siteId;

		/// <summary>
		/// Returns the same shared instance for every row.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		#region Constructors

		public override Type GetEntityType()
		{
			// Returns a Type cached once for the class instead of calling GetType.
			return _type;
		}

		[DebuggerStepThrough]
		public UserRoleProjectSite()
		{
		}

		public void Reset()
		{
			// Clears the modified state, for example after the row has been loaded or saved.
			IsModified = false;
		}

		/// <summary>
		/// Create a clone of the current object
		/// </summary>
		public UserRoleProjectSite Clone()
		{
			// Copies the four keys and any inherited fields shallowly, and raises no change
			// notices.
			var clone =
				(UserRoleProjectSite)this.MemberwiseClone();
			return clone;
		}

		#endregion

		#region Entity Properties

		/// <summary>
		/// Storage names the backing field, so LINQ to SQL writes it directly when loading and
		/// skips the setter's notices.
		/// </summary>
		[Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int UserId
		{
			get { return _userId; }
			set
			{
				if (_userId != value)
				{
					// The changing notice comes before the assignment and the changed notice after
					// it, so listeners see the old value first and then the new one.
					OnPropertyChanging("UserId");
					_userId = value;
					OnPropertyChanged("UserId");
				}
			}
		}

		[Column(Name = "RoleId", Storage = "_roleId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int RoleId
		{
			get { return _roleId; }
			set
			{
				if (_roleId != value)
				{
					OnPropertyChanging("RoleId");
					_roleId = value;
					OnPropertyChanged("RoleId");
				}
			}
		}

		[Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int ProjectId
		{
			get { return _projectId; }
			set
			{
				if (_projectId != value)
				{
					OnPropertyChanging("ProjectId");
					_projectId = value;
					OnPropertyChanged("ProjectId");
				}
			}
		}

		[Column(Name = "SiteId", Storage = "_siteId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int SiteId
		{
			get { return _siteId; }
			set
			{
				if (_siteId != value)
				{
					OnPropertyChanging("SiteId");
					_siteId = value;
					OnPropertyChanged("SiteId");
				}
			}
		}
		#endregion

		#region Class Metadata

		// Property metadata
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			/// <summary>
			/// One entry per mapped column, named after its property.
			/// </summary>
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
			public PropertyMetadata RoleId = new PropertyMetadata("RoleId", true, null, typeof(int), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int), false);
			#region Constructors

			private ClassMetadata()
			{
			}

			/// <summary>
			/// Created once when the type initialises, and the private constructor prevents any
			/// other instance.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();

			#endregion
		}

		#endregion
		#region Class Variables

		private static readonly Type _type =
			typeof(UserRoleProjectSite);

		#endregion
	}
}
