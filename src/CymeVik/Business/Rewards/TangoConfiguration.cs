using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Rewards
{
	/// <summary>
	/// Table: TangoConfiguration
	/// </summary>
	/// <remarks>
	/// Auto-generated code
	/// This class provides property definition, methods and field declarations mapped to the database definition.
	/// Generated on 4/24/2018 11:02:32 PM
	/// </remarks>
	[Table(Name="dbo.TangoConfiguration")]
	public class TangoConfiguration : PersistenceBase
	{
		#region Fields
		/// <summary>
		/// Cached once so GetEntityType returns the same Type instance without calling typeof on
		/// every use.
		/// </summary>
		private static readonly System.Type _type = typeof(TangoConfiguration);

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TangoConfigurationId
		/// <para>Description: (null)</para>
		/// </summary>
		private int _tangoConfigurationId;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: Name
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _name;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: IsDefault
		/// <para>Description: (null)</para>
		/// </summary>
		private bool _isDefault;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: ApiKey
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _apiKey;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: Platform
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _platform;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestApiKey
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _testApiKey;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestPlatform
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _testPlatform;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestGroupId
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _testGroupId;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestAccountId
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		private string _testAccountId;

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: LastUpdateDate
		/// <para>Description: (null)</para>
		/// </summary>
		private System.DateTime _lastUpdateDate;
		#endregion Private Fields

		#region IPersistentObject Members
		/// <summary>
		/// Always false, so this object never reports itself as an insert through this member,
		/// whatever its key value.
		/// </summary>
		public bool IsInsert() { return false; }
		#endregion

		#region Model Methods
		/// <summary>
		/// Leaves out ApiKey and TestApiKey, so the text can go to logs without the keys in it.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Id: {0}, Name: {1}, Platform: {2}, TestPlatform: {3}", TangoConfigurationId, Name, Platform, TestPlatform);
		}
		#endregion

		#region Metadata Methods
		/// <summary>
		/// Every instance returns the one shared ClassMetadata, so the property descriptions are
		/// built only once per process.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		/// <summary>
		/// Describes each mapped column by name, required flag, maximum length and CLR type, in the
		/// same order as the columns.
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// Private so that Instance is the only way to reach the metadata.
			/// </summary>
			private ClassMetadata()
			{
			}

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}
			public PropertyMetadata TangoConfigurationId = new PropertyMetadata("TangoConfigurationId", true, null, typeof(int), false);

			public PropertyMetadata Name = new PropertyMetadata("Name", true, 80, typeof(string), false);

			public PropertyMetadata IsDefault = new PropertyMetadata("IsDefault", true, null, typeof(bool), false);

			/// <summary>
			/// ApiKey is marked not required here, unlike Platform, matching its nullable
			/// varchar(80) column.
			/// </summary>
			public PropertyMetadata ApiKey = new PropertyMetadata("ApiKey", false, 80, typeof(string), false);

			public PropertyMetadata Platform = new PropertyMetadata("Platform", true, 80, typeof(string), false);

			/// <summary>
			/// TestApiKey is required, matching its NOT NULL column, while the production ApiKey is
			/// optional.
			/// </summary>
			public PropertyMetadata TestApiKey = new PropertyMetadata("TestApiKey", true, 80, typeof(string), false);

			public PropertyMetadata TestPlatform = new PropertyMetadata("TestPlatform", true, 80, typeof(string), false);

			public PropertyMetadata TestGroupId = new PropertyMetadata("TestGroupId", true, 80, typeof(string), false);

			/// <summary>
			/// TestAccountId is optional, matching its nullable varchar(80) column.
			/// </summary>
			public PropertyMetadata TestAccountId = new PropertyMetadata("TestAccountId", false, 80, typeof(string), false);

			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime), false);

			/// <summary>
			/// Declared after the metadata fields, but the instance fields are still set up by the
			/// constructor before Instance is read.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		public override System.Type GetEntityType()
		{
			return _type;
		}
		#endregion

		#region Methods for constructing, resetting, and cloning
		[System.Diagnostics.DebuggerStepThrough]
		public TangoConfiguration()
		{
		}

		/// <summary>
		/// Clears only the modified flag; the property values stay as they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// A shallow copy: strings are immutable, so the copy shares nothing that can change under
		/// it, and it keeps the IsModified state of the source.
		/// </summary>
		public TangoConfiguration Clone()
		{
			return (TangoConfiguration)MemberwiseClone();
		}
		#endregion

		#region Persistent Properties
		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TangoConfigurationId
		/// <para>Description: (null)</para>
		/// </summary>
		[Column(Storage="_tangoConfigurationId", Name="TangoConfigurationId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int TangoConfigurationId
		{
			get { return _tangoConfigurationId; }
			set
			{
				// Change events fire only when the value really changes, so assigning the same
				// value does not mark the row modified.
				if (_tangoConfigurationId != value)
				{
					OnPropertyChanging("TangoConfigurationId");
					_tangoConfigurationId = value;
					OnPropertyChanged("TangoConfigurationId");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: Name
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_name", Name="Name", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get { return _name; }
			set
			{
				// Whitespace is trimmed and an empty or blank name becomes null, so "  " does not
				// count as a change from null, yet the NOT NULL column then rejects it on save.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_name != value)
				{
					OnPropertyChanging("Name");
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: IsDefault
		/// <para>Description: (null)</para>
		/// </summary>
		[Column(Storage="_isDefault", Name="IsDefault", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsDefault
		{
			get { return _isDefault; }
			set
			{
				if (_isDefault != value)
				{
					OnPropertyChanging("IsDefault");
					_isDefault = value;
					OnPropertyChanged("IsDefault");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: ApiKey
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_apiKey", Name="ApiKey", DbType="varchar(80)")]
		public string ApiKey
		{
			get { return _apiKey; }
			set
			{
				// The key is trimmed before it is compared and stored; a blank key is kept as
				// null, which the nullable column allows.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_apiKey != value)
				{
					OnPropertyChanging("ApiKey");
					_apiKey = value;
					OnPropertyChanged("ApiKey");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: Platform
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_platform", Name="Platform", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Platform
		{
			get { return _platform; }
			set
			{
				// Trimmed and nulled like Name; a blank platform becomes null and fails the NOT
				// NULL column.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_platform != value)
				{
					OnPropertyChanging("Platform");
					_platform = value;
					OnPropertyChanged("Platform");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestApiKey
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_testApiKey", Name="TestApiKey", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string TestApiKey
		{
			get { return _testApiKey; }
			set
			{
				// A blank test key becomes null, which the NOT NULL column does not accept.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_testApiKey != value)
				{
					OnPropertyChanging("TestApiKey");
					_testApiKey = value;
					OnPropertyChanged("TestApiKey");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestPlatform
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_testPlatform", Name="TestPlatform", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string TestPlatform
		{
			get { return _testPlatform; }
			set
			{
				// Trimmed before comparison so padding alone never raises a change event.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_testPlatform != value)
				{
					OnPropertyChanging("TestPlatform");
					_testPlatform = value;
					OnPropertyChanged("TestPlatform");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestGroupId
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_testGroupId", Name="TestGroupId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string TestGroupId
		{
			get { return _testGroupId; }
			set
			{
				// Trimmed and nulled; the column is NOT NULL, so a test group id must be given.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_testGroupId != value)
				{
					OnPropertyChanging("TestGroupId");
					_testGroupId = value;
					OnPropertyChanged("TestGroupId");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: TestAccountId
		/// <para>Description: (null)</para>
		/// <para>Data type length: 80</para>
		/// </summary>
		[Column(Storage="_testAccountId", Name="TestAccountId", DbType="varchar(80)")]
		public string TestAccountId
		{
			get { return _testAccountId; }
			set
			{
				// A blank value is stored as null, which this nullable column accepts.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (_testAccountId != value)
				{
					OnPropertyChanging("TestAccountId");
					_testAccountId = value;
					OnPropertyChanged("TestAccountId");
				}
			}
		}

		/// <summary>
		/// Database Table: TangoConfiguration
		/// Database Column: LastUpdateDate
		/// <para>Description: (null)</para>
		/// </summary>
		[Column(Storage="_lastUpdateDate", Name="LastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime LastUpdateDate
		{
			get { return _lastUpdateDate; }
			set
			{
				// DateTime comparison is exact, so any tick difference counts as a change.
				if (_lastUpdateDate != value)
				{
					OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
					OnPropertyChanged("LastUpdateDate");
				}
			}
		}
		#endregion
	}
}
