/*
 * Holds a six-digit one-time authentication code for one user, mapped to the
 * dbo.PendingAuthenticationCode table with the user id as primary key and an expiry time. Create
 * draws a number from a shared cryptographic generator through NextCode, formats it, and sets an
 * expiry thirty minutes ahead in local time. The mapped setters raise the base class's changing
 * and changed notifications only when a value differs. The nested ClassMetadata singleton
 * describes each mapped column.
 */
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Security.Cryptography;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;
using Type = System.Type;

namespace CymeVik.Business.Security
{
	[Table(Name = "dbo.PendingAuthenticationCode")]
	public class PendingAuthenticationCode : PersistenceBase
	{
		private static readonly RandomNumberGenerator Generator = RandomNumberGenerator.Create();

		public static PendingAuthenticationCode Create(int userId)
		{
			// D6 pads with leading zeros, so 42 becomes "000042" and every code has exactly six
			// characters.
			var code = NextCode().ToString("D6");
			var expirationDate = System.DateTime.Now + TimeSpan.FromMinutes(30);
			return new PendingAuthenticationCode { UserId = userId, Code = code, ExpirationDate = expirationDate };
		}

		private static int NextCode()
		{
			var bytes = new byte[4];
			uint value;
			do
			{
				Generator.GetBytes(bytes);
				value = BitConverter.ToUInt32(bytes, 0);
			} while (value >= 4294000000u);
			return (int)(value % 1000000);
		}

		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

		public override Type GetEntityType()
		{
			return _type;
		}

		#region Fields
		private int _userId;
		private string _code;
		private DateTime _expirationDate;
		#endregion

		#region Object Construction/Destruction
		[DebuggerStepThrough]
		public PendingAuthenticationCode() { }
		#endregion

		#region Methods
		public void Reset()
		{
			// Clears only the modification flag; all field values are kept.
			IsModified = false;
		}

		public PendingAuthenticationCode Clone()
		{
			// MemberwiseClone gives a shallow copy with the same field values.
			return (PendingAuthenticationCode)MemberwiseClone();
		}
		#endregion

		#region Shared Metadata
		public class ClassMetadata
		{
            /// <summary>
            /// The length of 18 given for Code matches its varchar(18) column.
            /// </summary>
            public PropertyMetadata 
                UserId = new PropertyMetadata("UserId", true, null, typeof(int), false),
                Code = new PropertyMetadata("Code", true, 18, typeof(string), false),
                ExpirationDate = new PropertyMetadata("ExpirationDate", true, null, typeof(DateTime), false);

			public static ClassMetadata Instance { get { return _instance; } }

			static readonly ClassMetadata _instance = new ClassMetadata();

			private ClassMetadata() { }
		}
		#endregion

		#region Mapped Properties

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

		[Column(Name = "Code", Storage = "_code", DbType = "varchar(18) NOT NULL", CanBeNull = false)]
		public string Code
		{
			get { return _code; }
			set
			{
				// The value is normalized before the comparison, so assigning a value that
				// normalizes to the current one raises no notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_code != value)
				{
					OnPropertyChanging("Code");
					_code = value;
					OnPropertyChanged("Code");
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

		#endregion

		#region Class members

		static readonly Type _type = typeof(PendingAuthenticationCode);

		#endregion
	}
}
