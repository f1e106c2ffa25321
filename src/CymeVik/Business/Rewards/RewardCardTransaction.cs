/*
 * Maps one row of dbo.RewardCardTransaction for LINQ to SQL, keyed by RewardTransactionId. A row
 * holds the account, the amount, the card id and value with its currency and exchange rate, the
 * external order and reference ids, and the payment date. Every column property follows one setter
 * pattern: string input is normalized with StringUtils first, then compared with the backing
 * field. Only a real change is wrapped in OnPropertyChanging and OnPropertyChanged. The
 * Credentials collection is not a mapped column and exists only on the in-memory object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Rewards
{
    [Table(Name="dbo.RewardCardTransaction")]
    public class RewardCardTransaction : PersistenceBase
    {
        private int _rewardTransactionId;
        private string _accountId;
        private double _amount;
        private string _cardId;
        private double _cardValue;
        private string _currencyCode;
        private double _exchangeRate;
        private string _externalOrderId;
        private System.Guid _externalReferenceId;
        private System.DateTime _paymentDate;
        
        /// <summary>
        /// This property has no Column or Association attribute, so LINQ to SQL neither loads nor
        /// saves it. It stays null until code assigns it, even though RewardCardCredential rows
        /// carry a RewardTransactionId column of their own.
        /// </summary>
        public IEnumerable<RewardCardCredential> Credentials { get; set; }
        
		public RewardCardTransaction.ClassMetadata Metadata
		{
			get { return RewardCardTransaction.ClassMetadata.Instance; }
		}
		public override Type GetEntityType()
		{
			return _type;
		}
		
		/// <summary>
		/// The private constructor plus the static _instance mean one metadata object exists for
		/// the class, and every entity's Metadata property returns it.
		/// </summary>
		public class ClassMetadata
		{
			public static RewardCardTransaction.ClassMetadata Instance
			{
				get { return _instance; }
			}

			private ClassMetadata()
			{
			}
			public PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", true, null, typeof(int), false);
			public PropertyMetadata AccountId = new PropertyMetadata("AccountId", true, 80, typeof(string), false);
			public PropertyMetadata Amount = new PropertyMetadata("Amount", true, null, typeof(double), false);
			public PropertyMetadata CardId = new PropertyMetadata("CardId", true, 80, typeof(string), false);
			public PropertyMetadata CardValue = new PropertyMetadata("CardValue", true, null, typeof(double), false);
			/// <summary>
			/// Length 3 matches the char(3) CurrencyCode column, while the 80s on the other string
			/// properties match their varchar(80) columns.
			/// </summary>
			public PropertyMetadata CurrencyCode = new PropertyMetadata("CurrencyCode", true, 3, typeof(string), false);
			public PropertyMetadata ExchangeRate = new PropertyMetadata("ExchangeRate", true, null, typeof(double), false);
			public PropertyMetadata ExternalOrderId = new PropertyMetadata("ExternalOrderId", true, 80, typeof(string), false);
			public PropertyMetadata ExternalReferenceId = new PropertyMetadata("ExternalReferenceId", true, null, typeof(Guid), false);
			public PropertyMetadata PaymentDate = new PropertyMetadata("PaymentDate", true, null, typeof(DateTime), false);

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		[DebuggerStepThrough]
		public RewardCardTransaction()
		{
		}
		
		/// <summary>
		/// Resets only the inherited IsModified flag and changes neither field values nor
		/// Credentials.
		/// </summary>
		public void Reset()
		{
			base.IsModified = false;
		}
		
		/// <summary>
		/// MemberwiseClone is shallow, so the copy points at the same Credentials collection as the
		/// source. Assigning a new collection to one object later does not affect the other.
		/// </summary>
		public RewardCardTransaction Clone()
		{
			return (RewardCardTransaction)base.MemberwiseClone();
		}
		
		/// <summary>
		/// This is the sole primary-key column. Storage lets LINQ to SQL write _rewardTransactionId
		/// directly when loading, bypassing this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RewardTransactionId", Storage="_rewardTransactionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int RewardTransactionId
		{
			get
			{
				return this._rewardTransactionId;
			}
			set
			{
				if ((this._rewardTransactionId != value))
				{
					this.OnPropertyChanging("RewardTransactionId");
					this._rewardTransactionId = value;
					this.OnPropertyChanged("RewardTransactionId");
				}
			}
		}
		
		[Column(Name="AccountId", Storage="_accountId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string AccountId
		{
			get
			{
				return this._accountId;
			}
			set
			{
				// Normalization runs before the comparison, so input that normalizes to the stored
				// value counts as no change and raises no notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._accountId != value))
				{
					this.OnPropertyChanging("AccountId");
					this._accountId = value;
					this.OnPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// Amount, CardValue and ExchangeRate are doubles in memory mapped to decimal columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Amount", Storage="_amount", DbType="decimal NOT NULL", CanBeNull=false)]
		public double Amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				// With doubles, NaN never equals the stored NaN, so a NaN amount raises the change
				// calls on every assignment.
				if ((this._amount != value))
				{
					this.OnPropertyChanging("Amount");
					this._amount = value;
					this.OnPropertyChanged("Amount");
				}
			}
		}
		
		[Column(Name="CardId", Storage="_cardId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string CardId
		{
			get
			{
				return this._cardId;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._cardId != value))
				{
					this.OnPropertyChanging("CardId");
					this._cardId = value;
					this.OnPropertyChanged("CardId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="CardValue", Storage="_cardValue", DbType="decimal NOT NULL", CanBeNull=false)]
		public double CardValue
		{
			get
			{
				return this._cardValue;
			}
			set
			{
				if ((this._cardValue != value))
				{
					this.OnPropertyChanging("CardValue");
					this._cardValue = value;
					this.OnPropertyChanged("CardValue");
				}
			}
		}
		
		[Column(Name="CurrencyCode", Storage="_currencyCode", DbType="char(3) NOT NULL", CanBeNull=false)]
		public string CurrencyCode
		{
			get
			{
				return this._currencyCode;
			}
			set
			{
				// The value is normalized before comparing, the same way as the other string
				// setters.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._currencyCode != value))
				{
					this.OnPropertyChanging("CurrencyCode");
					this._currencyCode = value;
					this.OnPropertyChanged("CurrencyCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ExchangeRate", Storage="_exchangeRate", DbType="decimal NOT NULL", CanBeNull=false)]
		public double ExchangeRate
		{
			get
			{
				return this._exchangeRate;
			}
			set
			{
				if ((this._exchangeRate != value))
				{
					this.OnPropertyChanging("ExchangeRate");
					this._exchangeRate = value;
					this.OnPropertyChanged("ExchangeRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ExternalOrderId", Storage="_externalOrderId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ExternalOrderId
		{
			get
			{
				return this._externalOrderId;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._externalOrderId != value))
				{
					this.OnPropertyChanging("ExternalOrderId");
					this._externalOrderId = value;
					this.OnPropertyChanged("ExternalOrderId");
				}
			}
		}
		
		/// <summary>
		/// Guid equality is by value, so assigning an equal GUID from another source counts as
		/// unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ExternalReferenceId", Storage="_externalReferenceId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public System.Guid ExternalReferenceId
		{
			get
			{
				return this._externalReferenceId;
			}
			set
			{
				if ((this._externalReferenceId != value))
				{
					this.OnPropertyChanging("ExternalReferenceId");
					this._externalReferenceId = value;
					this.OnPropertyChanged("ExternalReferenceId");
				}
			}
		}
		
		/// <summary>
		/// DateTime inequality compares ticks only and ignores Kind.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PaymentDate", Storage="_paymentDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime PaymentDate
		{
			get
			{
				return this._paymentDate;
			}
			set
			{
				// An assignment that differs only in Kind, for example the same ticks marked Utc
				// instead of Local, is treated as unchanged and keeps the old Kind.
				if ((this._paymentDate != value))
				{
					this.OnPropertyChanging("PaymentDate");
					this._paymentDate = value;
					this.OnPropertyChanged("PaymentDate");
				}
			}
		}
		/// <summary>
		/// GetEntityType returns this fixed Type, so instances of derived classes still report
		/// RewardCardTransaction.
		/// </summary>
		private static readonly Type _type = typeof(RewardCardTransaction);
	}
}
