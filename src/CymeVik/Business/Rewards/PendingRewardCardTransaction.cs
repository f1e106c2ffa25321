/*
 * Maps one row of dbo.PendingRewardCardTransaction for LINQ to SQL. Each row is keyed by
 * RewardTransactionId and holds a card id, a card value, an external reference GUID and a
 * production flag. Every property setter compares the new value with its backing field. Only on a
 * real change does it call OnPropertyChanging before the write and OnPropertyChanged after it, so
 * assigning an equal value leaves the object untouched. A single shared ClassMetadata instance
 * describes the same five properties, with a length that tracks each column type.
 */
using System;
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
    /// <summary>
    /// The Column attributes name backing fields through Storage, so LINQ to SQL fills
    /// _rewardTransactionId and the others directly when loading, without going through the setters
    /// and their change calls.
    /// </summary>
    [Table(Name="dbo.PendingRewardCardTransaction")]
    public class PendingRewardCardTransaction : PersistenceBase
    {
        private int _rewardTransactionId;
        private string _cardId;
        private double _cardValue;
        private System.Guid _externalReferenceId;
        private bool _inProduction;
        
		public PendingRewardCardTransaction.ClassMetadata Metadata
		{
			get { return PendingRewardCardTransaction.ClassMetadata.Instance; }
		}
		public override Type GetEntityType()
		{
			return _type;
		}
		
		/// <summary>
		/// The private constructor leaves the static _instance as the only object of this type, so
		/// every entity's Metadata property returns that same instance.
		/// </summary>
		public class ClassMetadata
		{
			public static PendingRewardCardTransaction.ClassMetadata Instance
			{
				get { return _instance; }
			}

			private ClassMetadata()
			{
			}
			public PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", true, null, typeof(int), false);
			/// <summary>
			/// The 80 matches the varchar(80) length in the CardId column's DbType, while the
			/// non-string properties pass null in that position.
			/// </summary>
			public PropertyMetadata CardId = new PropertyMetadata("CardId", true, 80, typeof(string), false);
			public PropertyMetadata CardValue = new PropertyMetadata("CardValue", true, null, typeof(double), false);
			public PropertyMetadata ExternalReferenceId = new PropertyMetadata("ExternalReferenceId", true, null, typeof(Guid), false);
			public PropertyMetadata InProduction = new PropertyMetadata("InProduction", true, null, typeof(bool), false);

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		[DebuggerStepThrough]
		public PendingRewardCardTransaction()
		{
		}
		
		/// <summary>
		/// Clears only the inherited IsModified flag and leaves every field value as it is.
		/// </summary>
		public void Reset()
		{
			base.IsModified = false;
		}
		
		/// <summary>
		/// MemberwiseClone gives a shallow copy: value fields are duplicated and the CardId string
		/// reference is shared, which cannot leak changes because strings are immutable.
		/// </summary>
		public PendingRewardCardTransaction Clone()
		{
			return (PendingRewardCardTransaction)base.MemberwiseClone();
		}
		
		/// <summary>
		/// RewardTransactionId is this table's only primary-key column.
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
		
		[Column(Name="CardId", Storage="_cardId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string CardId
		{
			get
			{
				return this._cardId;
			}
			set
			{
				// The incoming value goes through StringUtils.TrimAndNullOutEmptyString first, so
				// both the change check and the stored field use that result rather than the raw
				// argument.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._cardId != value))
				{
					this.OnPropertyChanging("CardId");
					this._cardId = value;
					this.OnPropertyChanged("CardId");
				}
			}
		}
		
		/// <summary>
		/// The value is held as a double in memory and mapped to a decimal column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="CardValue", Storage="_cardValue", DbType="decimal NOT NULL", CanBeNull=false)]
		public double CardValue
		{
			get
			{
				return this._cardValue;
			}
			set
			{
				// With doubles, NaN != NaN is true, so assigning NaN again raises both change
				// calls each time even when the field already holds NaN.
				if ((this._cardValue != value))
				{
					this.OnPropertyChanging("CardValue");
					this._cardValue = value;
					this.OnPropertyChanged("CardValue");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="InProduction", Storage="_inProduction", DbType="bit NOT NULL", CanBeNull=false)]
		public bool InProduction
		{
			get
			{
				return this._inProduction;
			}
			set
			{
				if ((this._inProduction != value))
				{
					this.OnPropertyChanging("InProduction");
					this._inProduction = value;
					this.OnPropertyChanged("InProduction");
				}
			}
		}
		/// <summary>
		/// GetEntityType returns this fixed Type rather than GetType(), so an instance of a derived
		/// class still reports PendingRewardCardTransaction.
		/// </summary>
		private static readonly Type _type = typeof(PendingRewardCardTransaction);
	}
}
