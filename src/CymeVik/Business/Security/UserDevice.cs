/*
 * Maps one row of the UserDevice table for LINQ to SQL, keyed by the pair of device id and user
 * id, with an expiry date. Create builds a new row. Each property setter raises the changing and
 * changed notifications only when the value actually differs.
 */
namespace CymeVik.Business.Security
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using Common.Core.Entities;
	using Common.Core.Security;
	using Core;

	[Table(Name = "dbo.UserDevice")]
	public class UserDevice : PersistenceBase
	{
		private Guid _deviceId;
		private int _userId;
		private DateTime _expirationDate;

		/// <summary>
		/// The expiry is midnight today plus the given days, so expirationDays 30 gives the local
		/// date thirty days ahead at 00:00. A null deviceId gets a fresh Guid.
		/// </summary>
		public static UserDevice Create(int userId, Guid? deviceId, int expirationDays)
		{
			var expirationDate = DateTime.Today + TimeSpan.FromDays(expirationDays);
			var userDevice = new UserDevice
			{
				UserId = userId,
				DeviceId = deviceId ?? Guid.NewGuid(),
				ExpirationDate = expirationDate,
			};
			return userDevice;
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		[DebuggerStepThrough]
		public UserDevice()
		{
		}

		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// The three mapped fields are value types, so the clone's key and expiry change
		/// independently of the original's.
		/// </summary>
		public UserDevice Clone()
		{
			return (UserDevice)MemberwiseClone();
		}

		/// <summary>
		/// Storage names the backing field, so LINQ to SQL writes loaded values straight into it,
		/// bypassing this setter and its notifications.
		/// </summary>
		[Column(Name = "DeviceId", Storage = "_deviceId", DbType = "uniqueidentifier NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public Guid DeviceId
		{
			get { return _deviceId; }
			set
			{
				if (_deviceId != value)
				{
					OnPropertyChanging("DeviceId");
					_deviceId = value;
					OnPropertyChanged("DeviceId");
				}
			}
		}

		[Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int UserId
		{
			get { return _userId; }
			set
			{
				if (_userId != value)
				{
					OnPropertyChanging("UserId");
					_userId = value;
					OnPropertyChanged("UserId");
				}
			}
		}

		[Column(Name = "ExpirationDate", Storage = "_expirationDate", DbType = "datetime NOT NULL", CanBeNull = false)]
		public DateTime ExpirationDate
		{
			get { return _expirationDate; }
			set
			{
				if (_expirationDate != value)
				{
					OnPropertyChanging("ExpirationDate");
					_expirationDate = value;
					OnPropertyChanged("ExpirationDate");
				}
			}
		}

		private static readonly Type _type = typeof(UserDevice);

		public class ClassMetadata
		{
			public static ClassMetadata Instance => _instance;
			public PropertyMetadata DeviceId = new PropertyMetadata("DeviceId", true, null, typeof(Guid), false);
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", true, null, typeof(DateTime), false);
			private ClassMetadata()
			{
			}
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
	}
}
