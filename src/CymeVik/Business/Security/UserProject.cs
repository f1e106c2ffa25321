/*
 * LINQ to SQL mapped entity for one row of dbo.UserProject, keyed by the pair UserId and
 * ProjectId, which carries per-project alias names and a last update date. Each setter raises
 * PersistenceBase's changing and changed notifications only when the stored value actually
 * differs. The alias setters first normalise their input with
 * StringUtils.TrimAndNullOutEmptyString. A nested singleton, ClassMetadata, records each column's
 * name, required flag, length and CLR type.
 */
using System;
using System.Diagnostics;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Security
{
	/// <summary>
	/// Both UserId and ProjectId are marked IsPrimaryKey, so a row is identified by the pair, not
	/// by either column alone.
	/// </summary>
	[Table(Name = "dbo.UserProject")]
	public class UserProject : PersistenceBase
	{
		#region Class Metadata

		/// <summary>
		/// Every UserProject returns the same shared ClassMetadata instance.
		/// </summary>
		public ClassMetadata Metadata => ClassMetadata.Instance;
        #endregion

        #region Class Implementation

        /// <summary>
        /// Cached once per type and returned by GetEntityType, so no typeof lookup is needed on
        /// each call.
        /// </summary>
        private static readonly Type _type = typeof(UserProject);

		public override Type GetEntityType()
		{
			return _type;
		}

		[DebuggerStepThrough]
		public UserProject()
		{
		}

		/// <summary>
		/// Clears only the IsModified flag and leaves all field values as they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy of every field, those of the base class included,
		/// and calls no setters, so the copy raises no change notifications.
		/// </summary>
		public UserProject Clone()
		{
			return MemberwiseClone() as UserProject;
		}

		#endregion

		#region Data Fields

		private int _userId;
		/// <summary>
		/// Storage points LINQ to SQL at the backing field, so values loaded from the database are
		/// written directly and skip the setter's notifications.
		/// </summary>
		[Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int UserId
		{
			get => _userId;
            set
            {
                // Assigning the current value again is a no-op and raises no notification.
                if (_userId != value)
                {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        private int _projectId;
		[Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int ProjectId
		{
			get => _projectId;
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

        private string _aliasFirstName;
		[Column(Name = "AliasFirstName", Storage = "_aliasFirstName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string AliasFirstName
		{
			get => _aliasFirstName;
            set
            {
                // The value is normalised before the comparison, so assigning a value that
                // normalises to the current one raises no notification.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_aliasFirstName != value)
                {
                    OnPropertyChanging("AliasFirstName");
                    _aliasFirstName = value;
                    OnPropertyChanged("AliasFirstName");
                }
            }
        }

        private string _aliasLastName;
		/// <summary>
		/// Unlike AliasFirstName, this column allows NULL in the database.
		/// </summary>
		[Column(Name = "AliasLastName", Storage = "_aliasLastName", DbType = "varchar(80)")]
		public string AliasLastName
		{
			get => _aliasLastName;
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_aliasLastName != value)
                {
                    OnPropertyChanging("AliasLastName");
                    _aliasLastName = value;
                    OnPropertyChanged("AliasLastName");
                }
            }
        }

        private DateTime _lastUpdateDate;
		[Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
		public DateTime LastUpdateDate
		{
			get => _lastUpdateDate;
            set
            {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        #endregion

        #region Class Metadata
        /// <summary>
        /// A singleton: the constructor is private and the only instance is created by the static
        /// field initializer. In each PropertyMetadata, the second argument matches the column's
        /// NOT NULL setting, and the third gives the varchar(80) length, or null where the column
        /// has no length.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance => _instance;

            private ClassMetadata()
			{
			}

			/// <summary>
			/// Initialised when the type is first used, before Instance can return it.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, default(int?), typeof(int), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, default(int?), typeof(int), false);
			public PropertyMetadata AliasFirstName = new PropertyMetadata("AliasFirstName", true, 80, typeof(string), false);
			public PropertyMetadata AliasLastName = new PropertyMetadata("AliasLastName", false, 80, typeof(string), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, default(int?), typeof(DateTime), false);
        }
        #endregion
    }
}
