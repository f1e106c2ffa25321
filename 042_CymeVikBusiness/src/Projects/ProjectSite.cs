/*
 * Maps one row of dbo.ProjectSite onto an object through LINQ to SQL attributes, with ProjectId
 * and SiteId together forming the key. Each property setter compares the new value with the stored
 * field and, only when they differ, calls the inherited OnPropertyChanging before the write and
 * OnPropertyChanged after it. A nested singleton describes the four columns by name and type,
 * Reset clears the inherited IsModified flag, and Clone makes a field-by-field copy.
 */
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Projects
{
    /// <summary>
    ///   This class encapsulates a ProjectSite.    
    /// </summary>
    [Table(Name="dbo.ProjectSite")]
	public class ProjectSite : PersistenceBase
    {
        #region Metadata
        
        /// <summary>
        /// Meta Class for this entity.
        /// </summary>
        public ClassMetadata Metadata
        {
            // Every ProjectSite returns the same shared ClassMetadata object, so a change to one
            // of its public fields is seen through every entity.
            get { return ClassMetadata.Instance; }
        }
        
        /// <summary>
        ///   This is the Meta Class for ProjectSite class.
        ///   This class contains all the simple properties of the parent class.
        /// </summary>
        public class ClassMetadata
        {                                                                                      
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
            /// <summary>
            /// The private constructor leaves _instance, built once when the class initializes, as
            /// the only ClassMetadata that can exist.
            /// </summary>
            private ClassMetadata() {}
            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// Each entry's name matches the Column Name on the property of the same name below,
            /// and is paired with that property's CLR type.
            /// </summary>
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
            public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime));
        }
        #endregion
        
        #region Private Fields
        
        private int _projectId;
        private int _siteId;
        private int _lastUpdateUserId;
        private System.DateTime _lastUpdateDate;
        #endregion
        
        #region TypeWrapper
        
        /// <summary>
        /// The type is looked up once for the class and handed back by GetEntityType, which
        /// overrides the base class member.
        /// </summary>
        private static readonly System.Type _type = typeof(ProjectSite);
                
        public override System.Type GetEntityType()
        {
	             return _type;
        }  
        #endregion
        
        #region Constructors
        /// <summary>
        ///   Initializes a new instance of a ProjectSite.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
		public ProjectSite()
        {
        }
 
         #endregion
        #region Public Properties

        /// <summary>
        /// Both ProjectId and SiteId carry IsPrimaryKey, so a row is identified by the pair, for
        /// example project 3 with site 8, and one project may appear with many sites.
        /// </summary>
        [Column(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public int ProjectId
        {
            get { return _projectId; }
            set
            {
                // Assigning the value already held raises no notification: setting 5 over 5 does
                // nothing, while changing 5 to 7 notifies Changing, stores 7, then notifies
                // Changed.
                if (this._projectId != value)
                {
                    this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
                   	this.OnPropertyChanged("ProjectId");
                }
            }
        }
  
        [Column(Name="SiteId", Storage="_siteId", DbType="int NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public int SiteId
        {
            get { return _siteId; }
            set
            {
                if (this._siteId != value)
                {
                    this.OnPropertyChanging("SiteId");
                    this._siteId = value;
                   	this.OnPropertyChanged("SiteId");
                }
            }
        }
  
        [Column(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
        public int LastUpdateUserId
        {
            get { return _lastUpdateUserId; }
            set
            {
                if (this._lastUpdateUserId != value)
                {
                    this.OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                   	this.OnPropertyChanged("LastUpdateUserId");
                }
            }
        }
  
        /// <summary>
        /// The column is never null; an entity created by the constructor and not yet assigned
        /// holds DateTime.MinValue here.
        /// </summary>
        [Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public System.DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if (this._lastUpdateDate != value)
                {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                   	this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }
        #endregion
        #region Helper Methods
        
        /// <summary>
        /// Method used to reset IsModified flag.
        /// </summary>
        public void Reset()
        {
            // Only the flag changes; every column value stays as it is.
            IsModified = false;
        }

        #endregion
        #region Public Methods
        /// <summary>
        ///   Returns a shallow copy of the ProjectSite Object. 
        /// </summary>
        /// <returns>New instance of this entity with all the properties initialized to the same value.</returns>
        public ProjectSite Clone()
        {
            // MemberwiseClone copies every field, inherited ones included, so the copy's four
            // value-typed columns are independent of this object while any reference-typed
            // inherited state is shared.
            ProjectSite other = (ProjectSite)this.MemberwiseClone();
            return other;
        }
        
         #endregion
        #region Update Methods
        private void UpdateChildrensPrimaryKey()
        {
        }
        #endregion       
 	}
}
