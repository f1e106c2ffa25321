/*
 * A LINQ to SQL mapped row of dbo.PortalPageReference that links a page to a referenced page by id
 * and code. The two ids together form the composite primary key, and RowVersion is a
 * database-generated timestamp used for optimistic concurrency. Property setters raise Changing
 * and Changed notifications only when the value actually differs. The nested singleton
 * ClassMetadata lists each column's name, CLR type and length limit, with 80 for the code,
 * matching varchar(80).
 */
namespace CymeVik.Business.Portals
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using CymeVik.Business.Core;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Utils;

	[Table(Name = "dbo.PortalPageReference")]
	public class PortalPageReference : PersistenceBase
	{
		/// <summary>
		/// Instance accessor for the shared singleton, so the metadata can be reached from an
		/// object as well as statically.
		/// </summary>
		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance; 
			}
		}

		/// <summary>
		/// Returns the cached typeof result rather than GetType(), so a subclass still reports
		/// PortalPageReference.
		/// </summary>
		public override Type GetEntityType ()
		{
			return _type;
		}
		
		public class ClassMetadata
		{			
			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}
			
			public PropertyMetadata PortalPageId = new PropertyMetadata("PortalPageId", true, null, typeof(int), false );

			public PropertyMetadata ReferencedPortalPageId = new PropertyMetadata("ReferencedPortalPageId", true, null, typeof(int), false );

			public PropertyMetadata ReferencedPortalPageCode = new PropertyMetadata("ReferencedPortalPageCode", true, 80, typeof(string), false );

			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false );
			
			private ClassMetadata() {}
												
			/// <summary>
			/// Built once during type initialization; the private constructor keeps other instances
			/// from being made.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata ();
		}									

		private static readonly Type _type = typeof(PortalPageReference);

		private int _portalPageId;
		private int _referencedPortalPageId;
		private string _referencedPortalPageCode;

		/// <summary>
		/// A new object starts with the default row version, which IsInsert reads as not yet saved.
		/// </summary>
		private global::System.Data.Linq.Binary _rowVersion = PersistenceBase.DefaultRowVersion;
    
		#region Object Model
		
		[System.Diagnostics.DebuggerStepThrough()]
		public PortalPageReference()
		{			
		}

		public bool IsInsert()
		{
			// Binary overloads == to compare contents, so a row counts as new until a real
			// timestamp is loaded into RowVersion.
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}		
	
		public void MarkAsNew()
		{
			// Setting the default version back makes IsInsert return true again.
			_rowVersion = DefaultRowVersion;
		}
										
		public void Reset()
		{
			// Clears only the modified flag; the field values are left as they are.
			this.IsModified = false;			
		}
							
		public PortalPageReference Clone()
		{
			// MemberwiseClone copies every field shallowly, base class fields included, so the
			// clone shares the same RowVersion Binary instance and keeps the IsModified state.
			var other = (PortalPageReference)this.MemberwiseClone();
								

			return other;
		}
												
		[Column(Name="PortalPageId", Storage="_portalPageId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int PortalPageId
		{
			get
			{
				return this._portalPageId;
			}
			set
			{
				// The assignment sits between a Changing and a Changed notification, and neither
				// is raised when the value is unchanged.
				if (this._portalPageId != value)
				{
					this.OnPropertyChanging("PortalPageId");
					this._portalPageId = value;
					this.OnPropertyChanged("PortalPageId");
				}
			}
		}						
		
		[Column(Name="ReferencedPortalPageId", Storage="_referencedPortalPageId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int ReferencedPortalPageId
		{
			get
			{
				return this._referencedPortalPageId;
			}
			set
			{
				if (this._referencedPortalPageId != value)
				{
					this.OnPropertyChanging("ReferencedPortalPageId");
					this._referencedPortalPageId = value;
					this.OnPropertyChanged("ReferencedPortalPageId");
				}
			}
		}						
		
		[Column(Name="ReferencedPortalPageCode", Storage="_referencedPortalPageCode", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ReferencedPortalPageCode
		{
			get
			{
				return this._referencedPortalPageCode;
			}
			set
			{
				// The value is normalized by StringUtils before the comparison, so input that
				// normalizes to the current value raises no notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if (this._referencedPortalPageCode != value)
				{
					this.OnPropertyChanging("ReferencedPortalPageCode");
					this._referencedPortalPageCode = value;
					this.OnPropertyChanged("ReferencedPortalPageCode");
				}
			}
		}						
		
		/// <summary>
		/// Because IsVersion and IsDbGenerated are set, LINQ to SQL refreshes this value after
		/// inserts and updates and uses it in update conditions to detect concurrent edits.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public System.Data.Linq.Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}
			set
			{
				if (this._rowVersion != value)
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}						
				
		#endregion		
	}
}
