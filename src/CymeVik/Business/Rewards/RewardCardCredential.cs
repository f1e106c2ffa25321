/*
 * Maps one row of dbo.RewardCardCredential, a labelled value tied to a reward transaction, for
 * LINQ to SQL. A row is identified by the pair RewardTransactionId and CredentialIndex, so one
 * transaction id can appear on several credential rows. Setters call OnPropertyChanging and
 * OnPropertyChanged only when the new value differs, and the two string setters normalize input
 * through StringUtils before comparing. A single ClassMetadata instance describes the four
 * properties in step with the column mappings.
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
    [Table(Name="dbo.RewardCardCredential")]
    public class RewardCardCredential : PersistenceBase
    {
        private int _rewardTransactionId;
        private int _credentialIndex;
        private string _label;
        private string _value;
        
		public RewardCardCredential.ClassMetadata Metadata
		{
			get { return RewardCardCredential.ClassMetadata.Instance; }
		}
		public override Type GetEntityType()
		{
			return _type;
		}
		
		public class ClassMetadata
		{
			public static RewardCardCredential.ClassMetadata Instance
			{
				get { return _instance; }
			}

			/// <summary>
			/// The private constructor leaves the static _instance as the only metadata object, and
			/// every entity's Metadata property returns it.
			/// </summary>
			private ClassMetadata()
			{
			}
			public PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", true, null, typeof(int), false);
			public PropertyMetadata CredentialIndex = new PropertyMetadata("CredentialIndex", true, null, typeof(int), false);
			public PropertyMetadata Label = new PropertyMetadata("Label", true, 80, typeof(string), false);
			/// <summary>
			/// Value is the only property here with false as the second argument and 0 as the
			/// length, in step with its column being varchar(Max) without NOT NULL.
			/// </summary>
			public PropertyMetadata Value = new PropertyMetadata("Value", false, 0, typeof(string), false);

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		[DebuggerStepThrough]
		public RewardCardCredential()
		{
		}
		
		/// <summary>
		/// Clears the inherited IsModified flag without touching any field values.
		/// </summary>
		public void Reset()
		{
			base.IsModified = false;
		}
		
		/// <summary>
		/// Shallow copy: the Label and Value string references are shared, which is harmless
		/// because strings are immutable.
		/// </summary>
		public RewardCardCredential Clone()
		{
			return (RewardCardCredential)base.MemberwiseClone();
		}
		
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
		
		/// <summary>
		/// Second half of the composite key. For example, two credentials of transaction 42 must
		/// differ here, such as 1 and 2, or they collide on the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="CredentialIndex", Storage="_credentialIndex", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int CredentialIndex
		{
			get
			{
				return this._credentialIndex;
			}
			set
			{
				if ((this._credentialIndex != value))
				{
					this.OnPropertyChanging("CredentialIndex");
					this._credentialIndex = value;
					this.OnPropertyChanged("CredentialIndex");
				}
			}
		}
		
		[Column(Name="Label", Storage="_label", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				// Normalization runs before the comparison, so an input that normalizes to the
				// stored label counts as unchanged and raises no notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._label != value))
				{
					this.OnPropertyChanging("Label");
					this._label = value;
					this.OnPropertyChanged("Label");
				}
			}
		}
		
		/// <summary>
		/// There is no CanBeNull or NOT NULL here, so unlike Label this column may hold null.
		/// </summary>
		[Column(Name="Value", Storage="_value", DbType="varchar(Max)")]
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._value != value))
				{
					this.OnPropertyChanging("Value");
					this._value = value;
					this.OnPropertyChanged("Value");
				}
			}
		}
		private static readonly Type _type = typeof(RewardCardCredential);
	}
}
