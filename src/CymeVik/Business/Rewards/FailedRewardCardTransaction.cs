/*
 * LINQ to SQL entity for one row of dbo.FailedRewardCardTransaction. Column attributes tie each
 * private field to a table column. Each property setter compares the new value with the stored one
 * and, only when they differ, calls OnPropertyChanging, writes the field and then calls
 * OnPropertyChanged. The two string setters pass the value through
 * StringUtils.TrimAndNullOutEmptyString before that comparison. A nested ClassMetadata singleton
 * describes each property for code that reads metadata instead of attributes.
 */
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Rewards
{
	/// <summary>
	/// LINQ to SQL entity mapped to dbo.FailedRewardCardTransaction; RewardTransactionId is the
	/// key.
	/// </summary>
	[Table(Name = "dbo.FailedRewardCardTransaction")]
	public class FailedRewardCardTransaction : Core.PersistenceBase
	{
		// Private Fields
		private int _rewardTransactionId;
		/// <summary>
		/// The Column attributes name these fields as Storage, so LINQ to SQL loads database values
		/// straight into them without running the setters' trimming or change notifications.
		/// </summary>
		private string _cardId;
		private double _cardValue;
		private Guid _externalReferenceId;
		private bool _inProduction;
		private string _errorMessage;

		/// <summary>
		/// Every instance returns the same shared metadata object.
		/// </summary>
		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
		/// <summary>
		/// The type is cached once in a static field rather than computed per call.
		/// </summary>
		public override Type GetEntityType() { return _type; } private static readonly Type _type = typeof(FailedRewardCardTransaction);
		[System.Diagnostics.DebuggerStepThrough] public FailedRewardCardTransaction() { }
		/// <summary>
		/// Only the IsModified flag is cleared; field values are left as they are.
		/// </summary>
		public void Reset() { IsModified = false; }
		/// <summary>
		/// Shallow copy: fields are copied and the change state goes with the clone.
		/// </summary>
		public FailedRewardCardTransaction Clone() { return (FailedRewardCardTransaction)MemberwiseClone(); }

		/// <summary>
		/// In each setter an equal value raises neither notification and leaves the field
		/// untouched.
		/// </summary>
		[Column(Name = "RewardTransactionId", Storage = "_rewardTransactionId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int RewardTransactionId { get { return _rewardTransactionId; } set { if (_rewardTransactionId != value) { OnPropertyChanging("RewardTransactionId"); _rewardTransactionId = value; OnPropertyChanged("RewardTransactionId"); } } }
		/// <summary>
		/// The compare runs after normalizing, so setting " A1 " when "A1" is stored raises no
		/// change.
		/// </summary>
		[Column(Name = "CardId", Storage = "_cardId", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string CardId { get { return _cardId; } set { value = Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value); if (_cardId != value) { OnPropertyChanging("CardId"); _cardId = value; OnPropertyChanged("CardId"); } } }
		[Column(Name = "CardValue", Storage = "_cardValue", DbType = "decimal NOT NULL", CanBeNull = false)]
		public double CardValue { get { return _cardValue; } set { if (_cardValue != value) { OnPropertyChanging("CardValue"); _cardValue = value; OnPropertyChanged("CardValue"); } } }
		[Column(Name = "ExternalReferenceId", Storage = "_externalReferenceId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
		public Guid ExternalReferenceId { get { return _externalReferenceId; } set { if (_externalReferenceId != value) { OnPropertyChanging("ExternalReferenceId"); _externalReferenceId = value; OnPropertyChanged("ExternalReferenceId"); } } }
		[Column(Name = "InProduction", Storage = "_inProduction", DbType = "bit NOT NULL", CanBeNull = false)]
		public bool InProduction { get { return _inProduction; } set { if (_inProduction != value) { OnPropertyChanging("InProduction"); _inProduction = value; OnPropertyChanged("InProduction"); } } }
		/// <summary>
		/// Uses the same trim-then-compare rule as CardId.
		/// </summary>
		[Column(Name = "ErrorMessage", Storage = "_errorMessage", DbType = "varchar(256) NOT NULL", CanBeNull = false)]
		public string ErrorMessage { get { return _errorMessage; } set { value = Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value); if (_errorMessage != value) { OnPropertyChanging("ErrorMessage"); _errorMessage = value; OnPropertyChanged("ErrorMessage"); } } }

		/// <summary>
		/// Holds field names, required flags and maximum lengths (80 for CardId, 256 for
		/// ErrorMessage) matching the column mappings above.
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// The single instance is built by the static initializer, and the private constructor
			/// stops others being made.
			/// </summary>
			public static ClassMetadata Instance { get { return _instance; } } private static readonly ClassMetadata _instance = new ClassMetadata();
			private ClassMetadata() { }
			/// <summary>
			/// Each entry passes the property name, true, a length limit or null, the CLR type and
			/// false. The limits 80 and 256 below match the varchar sizes in the column attributes.
			/// </summary>
			public PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", true, null, typeof(int), false);
			public PropertyMetadata CardId = new PropertyMetadata("CardId", true, 80, typeof(string), false);
			public PropertyMetadata CardValue = new PropertyMetadata("CardValue", true, null, typeof(double), false);
			public PropertyMetadata ExternalReferenceId = new PropertyMetadata("ExternalReferenceId", true, null, typeof(Guid), false);
			public PropertyMetadata InProduction = new PropertyMetadata("InProduction", true, null, typeof(bool), false);
			public PropertyMetadata ErrorMessage = new PropertyMetadata("ErrorMessage", true, 256, typeof(string), false);
		}
	}
}
