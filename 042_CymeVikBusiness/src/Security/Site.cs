/*
 * Maps one row of the dbo.Site table for LINQ to SQL, with each column bound through its Storage
 * field so the mapper reads and writes the private fields directly. The public setters raise
 * change notifications only when the new value differs. The string setters first pass the value
 * through StringUtils, so the comparison and the stored value use the same normalized text. A
 * nested singleton, ClassMetadata, describes every column by name, flag, maximum length and type,
 * and the static constructor overwrites the SiteCode length once the Site type is initialized.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Security
{
    [Table(Name="dbo.Site")]
    public class Site : PersistenceBase
    {        
		private static readonly Type _type = typeof(Site);

		private int _siteId;
		private int _customerId;
		private string _siteCode;
		private string _siteName;
		private string _description;
		private string _address;
		private int _lastUpdateUserId;
		private DateTime _lastUpdateDate;
				
		/// <summary>
		/// Every Site returns the same shared ClassMetadata object, so a change made to it, such as
		/// the one in the static constructor, is seen by all instances.
		/// </summary>
		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}

		public override System.Type GetEntityType()
		{
			return _type;
		}

        /// <summary>
        /// Runs once, before the first Site is created or a static member of Site is used. Reading
        /// Site.ClassMetadata.Instance on its own does not run it, so such code can still see the
        /// SiteCode length of 80 from the field initializer.
        /// </summary>
        static Site()
        {
			//Required since the SqlMetal autogen code can't access ClassMetadata.Instance.
			ClassMetadata.Instance.SiteCode.Length = EntityConstants.Code.Length;
        }
        public class ClassMetadata
        {
            private ClassMetadata()
			{
            }
            
			public static ClassMetadata Instance
			{
			    get{
				    return _instance;
			    }
			}

			/// <summary>
			/// The length argument matches the varchar size in each Column DbType (80, 80, 500,
			/// 2000) and is null for non-string columns. The boolean is true exactly for the NOT
			/// NULL columns.
			/// </summary>
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true , null, typeof(int));
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true , null, typeof(int));
			public PropertyMetadata SiteCode = new PropertyMetadata("SiteCode", true , 80, typeof(String));
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true , 80, typeof(String));
			public PropertyMetadata Description = new PropertyMetadata("Description", false , 500, typeof(String));
			public PropertyMetadata Address = new PropertyMetadata("Address", false , 2000, typeof(String));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true , null, typeof(int));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true , null, typeof(DateTime));

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

		/// <summary>
		/// Identity key filled by the database. Because the mapping uses Storage, values loaded
		/// from the database go straight into _siteId without running this setter.
		/// </summary>
		[Column(Storage="_siteId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int SiteId
		{	
			get
			{
				return _siteId;
			}
			set
			{
				if((_siteId != value))
				{
					OnPropertyChanging("SiteId");
					_siteId = value;
					// Runs after the field is set and before the change notification. Its body is
					// empty, so a key change has no further effect here.
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("SiteId");
				}
			}
		}

		[Column(Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
		public int CustomerId
		{	
			get
			{
				return _customerId;
			}
			set
			{
				if((_customerId != value))
				{
					OnPropertyChanging("CustomerId");
					_customerId = value;
					OnPropertyChanged("CustomerId");
				}
			}
		}

		[Column(Storage="_siteCode", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string SiteCode
		{	
			get
			{
				return _siteCode;
			}
			set
			{
                // Because the value is normalized before the comparison, an input that normalizes
                // to the current value raises no events. The C# string != operator compares
                // contents, not references.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if((_siteCode != value))
				{
					OnPropertyChanging("SiteCode");
					_siteCode = value;
					OnPropertyChanged("SiteCode");
				}
			}
		}

		[Column(Storage="_siteName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string SiteName
		{	
			get
			{
				return _siteName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if((_siteName != value))
				{
					OnPropertyChanging("SiteName");
					_siteName = value;
					OnPropertyChanged("SiteName");
				}
			}
		}

		[Column(Storage="_description", DbType="varchar(500)")]
		public string Description
		{	
			get
			{
				return _description;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if((_description != value))
				{
					OnPropertyChanging("Description");
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		[Column(Storage="_address", DbType="varchar(2000)")]
		public string Address
		{	
			get
			{
				return _address;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if((_address != value))
				{
					OnPropertyChanging("Address");
					_address = value;
					OnPropertyChanged("Address");
				}
			}
		}

		[Column(Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId
		{	
			get
			{
				return _lastUpdateUserId;
			}
			set
			{
				if((_lastUpdateUserId != value))
				{
					OnPropertyChanging("LastUpdateUserId");
					_lastUpdateUserId = value;
					OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		[Column(Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime LastUpdateDate
		{	
			get
			{
				return _lastUpdateDate;
			}
			set
			{
				if((_lastUpdateDate != value))
				{
					OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
					OnPropertyChanged("LastUpdateDate");
				}
			}
		}
                
        [System.Diagnostics.DebuggerStepThrough]
        public Site() 
        {
		}
        
        /// <summary>
        /// Only clears IsModified; the field values stay as they are.
        /// </summary>
        public void Reset() 
        {
            IsModified = false; 
        }

	    /// <summary>
	    /// MemberwiseClone copies every field shallowly, including base-class state. Site's own
	    /// fields are ints, strings and a DateTime, so the copy shares no mutable data of its own
	    /// with the source.
	    /// </summary>
	    public Site Clone()
        {
		    Site target = (Site) this.MemberwiseClone();
            
            return target;
        }
        
		private void UpdateChildrensPrimaryKey()
		{
		}
    }
}
