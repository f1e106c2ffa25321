/*
 * Maps a report definition row for LINQ to SQL and keeps its child report codes and executable
 * template in step with its template text. Setting Template runs OnTemplateChanged. That method
 * rebuilds ExecutableTemplate through a processor built on the lazily created
 * WorkspaceEntityProvider, extracts the codes the new text uses, and synchronizes
 * ReportDefinitionCodeList against them. The EntitySet add and remove handlers stamp added codes
 * with the parent's ids, and they record removed codes that were already saved in a deleted list
 * for later cascade deletion. A null row version marks an unsaved entity, and Reset clears the
 * tracked changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Business.Workspaces.Reports;
using System.Linq;

namespace CymeVik.Business.Workspaces
{
    [Table( Name = "dbo.ReportDefinition" )]
    public class ReportDefinition : PersistenceBase, IPublishableEntity
    {
        #region Private Members

        /// <summary>
        /// Created from the WorkspaceId current at the first read of WorkspaceEntityProvider. A
        /// later WorkspaceId change does not rebuild it, and Clone shares the same instance with
        /// the copy.
        /// </summary>
        private WorkspaceEntityProvider _workspaceEntityProvider;

        private int _reportDefinitionId;
        private int _workspaceId;
        private int? _projectId;
        private bool _isPublic;
        private bool _isPublished;
        private string _reportDefinitionName;
        private string _description;
        private string _template;
        private string _executableTemplate;

        /// <summary>
        /// Database-generated version stamp used for optimistic concurrency. It stays null until a
        /// saved row supplies it, which is what IsInsert tests.
        /// </summary>
        [Column( Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false )]
        private Binary _rowVersion;

        /// <summary>
        /// Children tied to this row by ReportDefinitionId. The set is created with add and remove
        /// handlers, so every change to it runs ReportDefinitionCodeList_OnAdd or
        /// ReportDefinitionCodeList_OnRemove.
        /// </summary>
        private EntitySet<ReportDefinitionCode> _reportDefinitionCodeList;

        // Entity specific collection containing deleted ReportDefinitionCode entities.
        // We need this object to keep track of ReportDefinitionCode being deleted
        // in order to cascade deletion into the repository.
        private List<ReportDefinitionCode> _deletedReportDefinitionCodeList = new List<ReportDefinitionCode>();
        
        #endregion

        #region Properties

        public int EntityId 
        { 
            get { return this.ReportDefinitionId; }
        }

        public string Name
        {
            get { return this.ReportDefinitionName; }
        }

        public string ProjectName { get; set; }

        internal Binary  RowVersion
        {
            get { return this._rowVersion ; }
            set { this._rowVersion = value; }
        }

        public WorkspaceEntityType Type
        {
            get { return WorkspaceEntityType.ReportDefinition; }
        }

        public WorkspaceEntityProvider WorkspaceEntityProvider
        {
            get
            {
                if ( _workspaceEntityProvider == null )
                {
                    _workspaceEntityProvider = new WorkspaceEntityProvider( WorkspaceId );
                }
                return _workspaceEntityProvider;
            }
        }

        /// <summary>
        /// Returns the same list instance as DeletedReportDefinitionCodeList, exposed publicly as
        /// IList. Callers that add to or clear it change what will be cascaded.
        /// </summary>
        public IList<ReportDefinitionCode> DeletedReportDefinitionCodes
        {
            get { return _deletedReportDefinitionCodeList; }
        }

        #endregion

        #region Constructors

        [DebuggerStepThrough]
        public ReportDefinition()
        {
            // The handlers are bound to this instance, which is why Clone must build a fresh set
            // instead of reusing the copied reference.
            _reportDefinitionCodeList = new EntitySet<ReportDefinitionCode>( new Action<ReportDefinitionCode>( ReportDefinitionCodeList_OnAdd ), new Action<ReportDefinitionCode>( ReportDefinitionCodeList_OnRemove ) );
        }

        public ReportDefinition( int workspaceId )
            : this()
        {
            this._workspaceId = workspaceId;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rewrites the template through ReportTemplateCodeUpdater using the current codes and the
        /// supplied map. Assigning Template then reruns OnTemplateChanged, so ExecutableTemplate
        /// and the code list are rebuilt whenever the text actually changes.
        /// </summary>
        public void UpdateReportDefinitionCodes( IDictionary<int, string> outdatedCodes )
        {
            var updater = new ReportTemplateCodeUpdater( ReportDefinitionCodeList, outdatedCodes );
            Template = updater.ProcessTemplate( Template );
        }

        /// <summary>
        /// A null row version means the row has no stamp from the database yet, so it must be
        /// inserted rather than updated.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null;
        }

        /// <summary>
        /// Clearing the version here and on every child makes the whole tree report IsInsert, so it
        /// is saved as new rows.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = null;
            foreach ( ReportDefinitionCode code in _reportDefinitionCodeList )
            {
                code.MarkAsNew();
            }
        }

        /// <summary>
        /// Drops pending change state: the modified flag, the list of codes awaiting deletion, and
        /// each child's own state.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
            _deletedReportDefinitionCodeList.Clear();
            foreach ( ReportDefinitionCode code in _reportDefinitionCodeList )
            {
                code.Reset();
            }
        }

        /// <summary>
        /// MemberwiseClone copies references, so the copy would share the deleted list and the
        /// EntitySet, whose handlers point at the original. Both are replaced before the cloned
        /// children are added. Adding each child clone runs the clone's OnAdd, which stamps it with
        /// the same ReportDefinitionId and WorkspaceId. The provider and RowVersion are copied as
        /// they are.
        /// </summary>
        public ReportDefinition Clone()
        {
            ReportDefinition clone = (ReportDefinition)MemberwiseClone();
            clone._deletedReportDefinitionCodeList = new List<ReportDefinitionCode>( _deletedReportDefinitionCodeList );
            clone.CreateNewReportDefinitionCodeList();
            // Iterates the original's set, since the clone's own set is now the new empty one.
            foreach ( ReportDefinitionCode code in ReportDefinitionCodeList )
            {
                clone.ReportDefinitionCodeList.Add( code.Clone() );
            }
            return clone;
        }

        #endregion

        #region Mapped Properties

        [Column( Name = "ReportDefinitionId", Storage = "_reportDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
        public int ReportDefinitionId
        {
            get { return _reportDefinitionId; }
            set
            {
                if ( _reportDefinitionId != value )
                {
                    OnPropertyChanging( "ReportDefinitionId" );
                    _reportDefinitionId = value;
                    // Children carry this id as their foreign key, so they are updated before the
                    // change notification. For example, when an id goes from 0 to 17, every code
                    // gets 17.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged( "ReportDefinitionId" );
                }
            }
        }

        [Column( Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int NOT NULL", CanBeNull = false )]
        public int WorkspaceId
        {
            get { return _workspaceId; }
            set
            {
                if ( _workspaceId != value )
                {
                    OnPropertyChanging( "WorkspaceId" );
                    _workspaceId = value;
                    OnPropertyChanged( "WorkspaceId" );
                }
            }
        }

        [Column( Name = "ProjectId", Storage = "_projectId", DbType = "int" )]
        public int? ProjectId
        {
            get { return _projectId; }
            set
            {
                if ( _projectId != value )
                {
                    OnPropertyChanging( "ProjectId" );
                    _projectId = value;
                    OnPropertyChanged( "ProjectId" );
                }
            }
        }

        [Column( Name = "IsPublic", Storage = "_isPublic", DbType = "tinyint NOT NULL", CanBeNull = false )]
        public bool IsPublic
        {
            get { return _isPublic; }
            set
            {
                if ( _isPublic != value )
                {
                    OnPropertyChanging( "IsPublic" );
                    _isPublic = value;
                    OnPropertyChanged( "IsPublic" );
                }
            }
        }

        [Column( Name = "IsPublished", Storage = "_isPublished", DbType = "tinyint NOT NULL", CanBeNull = false )]
        public bool IsPublished
        {
            get { return _isPublished; }
            set
            {
                if ( _isPublished != value )
                {
                    OnPropertyChanging( "IsPublished" );
                    _isPublished = value;
                    OnPropertyChanged( "IsPublished" );
                }
            }
        }

        [Column( Name = "ReportDefinitionName", Storage = "_reportDefinitionName", DbType = "varchar(80) NOT NULL", CanBeNull = false )]
        public string ReportDefinitionName
        {
            get { return _reportDefinitionName; }
            set
            {
                // The value is normalized through StringUtils before the comparison, so assigning
                // a value that normalizes to the current one raises no change events.
                value = StringUtils.TrimAndNullOutEmptyString( value );
                if ( _reportDefinitionName != value )
                {
                    OnPropertyChanging( "ReportDefinitionName" );
                    _reportDefinitionName = value;
                    OnPropertyChanged( "ReportDefinitionName" );
                }
            }
        }

        [Column( Name = "Description", Storage = "_description", DbType = "varchar(500)" )]
        public string Description
        {
            get { return _description; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString( value );
                if ( _description != value )
                {
                    OnPropertyChanging( "Description" );
                    _description = value;
                    OnPropertyChanged( "Description" );
                }
            }
        }

        [Column( Name = "Template", Storage = "_template", DbType = "varchar(MAX) NOT NULL", CanBeNull = false )]
        public string Template
        {
            get { return _template; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString( value );
                if ( _template != value )
                {
                    OnPropertyChanging( "Template" );
                    _template = value;
                    OnPropertyChanged( "Template" );
                    // Runs after the change notification and in turn assigns ExecutableTemplate
                    // and adds or removes codes, so one Template assignment can raise several
                    // property changes.
                    OnTemplateChanged();
                }
            }
        }

        [Column( Name = "ExecutableTemplate", Storage = "_executableTemplate", DbType = "varchar(MAX) NOT NULL", CanBeNull = false )]
        public string ExecutableTemplate
        {
            get { return _executableTemplate; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString( value );
                if ( _executableTemplate != value )
                {
                    OnPropertyChanging( "ExecutableTemplate" );
                    _executableTemplate = value;
                    OnPropertyChanged( "ExecutableTemplate" );
                }
            }
        }

        /// <summary>
        /// Joins codes on ReportDefinitionId, the key that UpdateChildrensPrimaryKey and OnAdd keep
        /// filled in.
        /// </summary>
        [Association( Name = "FK_ReportDefinitionCode_ReportDefinition", Storage = "_reportDefinitionCodeList", ThisKey = "ReportDefinitionId", OtherKey = "ReportDefinitionId" )]
        public EntitySet<ReportDefinitionCode> ReportDefinitionCodeList
        {
            get { return _reportDefinitionCodeList; }
            // Assign replaces the contents of the existing EntitySet, keeping the handlers wired
            // in the constructor instead of swapping in a set without them.
            set { _reportDefinitionCodeList.Assign( value ); }
        }

        internal List<ReportDefinitionCode> DeletedReportDefinitionCodeList
        {
            get { return _deletedReportDefinitionCodeList; }
        }

        #endregion

        #region Child Collection Management

        private void UpdateChildrensPrimaryKey()
        {
            foreach ( ReportDefinitionCode code in ReportDefinitionCodeList )
            {
                code.ReportDefinitionId = ReportDefinitionId;
            }
        }

        private void CreateNewReportDefinitionCodeList()
        {
            _reportDefinitionCodeList = new EntitySet<ReportDefinitionCode>( new Action<ReportDefinitionCode>( ReportDefinitionCodeList_OnAdd ), new Action<ReportDefinitionCode>( ReportDefinitionCodeList_OnRemove ) );
        }

        [DebuggerStepThrough]
        private void ReportDefinitionCodeList_OnAdd( ReportDefinitionCode entity )
        {
            // The id may still be 0 for an unsaved parent. The ReportDefinitionId setter later
            // copies the real id to every child.
            entity.ReportDefinitionId = _reportDefinitionId;
            OnReportDefinitionCodeAdded( entity );
        }

        [DebuggerStepThrough]
        private void ReportDefinitionCodeList_OnRemove( ReportDefinitionCode entity )
        {
            // Codes never saved simply leave the set. Saved ones are kept in the deleted list so
            // their rows can be deleted in the repository. Removing a code added in this session
            // therefore leaves nothing to delete.
            if ( !entity.IsInsert() )
            {
                _deletedReportDefinitionCodeList.Add( entity );
            }
        }

        #endregion

        #region Event Handling

        private void OnReportDefinitionCodeAdded( ReportDefinitionCode entity )
        {
            // Children take the parent's current WorkspaceId. Later changes to WorkspaceId are not
            // pushed to codes already in the set.
            entity.WorkspaceId = WorkspaceId;
        }

        private void OnTemplateChanged()
        {
            // Both processors read through WorkspaceEntityProvider, so the first template
            // assignment creates it from the current WorkspaceId.
            var executableTemplateProcessor = new ReportExecutableTemplateProcessor( WorkspaceEntityProvider );
            ExecutableTemplate = executableTemplateProcessor.ProcessTemplate( Template );

            var templateProcessor = new ReportTemplateCodeProcessor( WorkspaceEntityProvider );
            var codes = templateProcessor.GetReportDefinitionCodes( Template );

            SynchronizeReportDefinitionCodeList( codes );
        }

        #endregion

        #region Report Code List Management

        /// <summary>
        /// Matches codes by Code text, ignoring case. Existing A and b against new B and C removes
        /// A, keeps the existing b instance, and adds C. Except yields distinct items, so a code
        /// repeated in the new list is added once.
        /// </summary>
        public void SynchronizeReportDefinitionCodeList( List<ReportDefinitionCode> codesInNewTemplate )
        {
            List<ReportDefinitionCode> codesToDelete = GetCodesToDelete( codesInNewTemplate );
            RemoveReportDefinitionCodes( codesToDelete );

            List<ReportDefinitionCode> codesToAdd = GetCodesToAdd( codesInNewTemplate );
            ReportDefinitionCodeList.AddRange( codesToAdd );
        }

        private List<ReportDefinitionCode> GetCodesToDelete( List<ReportDefinitionCode> codesInNewTemplate )
        {
            // ToList materializes the lazy Except before RemoveReportDefinitionCodes changes the
            // set it enumerates.
            List<ReportDefinitionCode> codesToDelete = ReportDefinitionCodeList.Except( codesInNewTemplate, new ReportDefinitionCodeIdAndCodeComparer() ).ToList();
            return codesToDelete;
        }

        private List<ReportDefinitionCode> GetCodesToAdd( List<ReportDefinitionCode> codesInNewTemplate )
        {
            List<ReportDefinitionCode> codesToAdd = codesInNewTemplate.Except( ReportDefinitionCodeList, new ReportDefinitionCodeIdAndCodeComparer() ).ToList();
            return codesToAdd;
        }

        private void RemoveReportDefinitionCodes( List<ReportDefinitionCode> codes )
        {
            foreach ( ReportDefinitionCode code in codes )
            {
                // Each removal fires ReportDefinitionCodeList_OnRemove, which records saved codes
                // for deletion.
                ReportDefinitionCodeList.Remove( code );
            }
        }

        #endregion

        #region Reflection Type-Safe Metadata Fields

        /// <summary>
        /// Provides an instance of the static metadata class ClassMetadata (type safe) 
        /// to the outside world.
        /// </summary>
        public ClassMetadata Metadata
        {
            // Returns the single shared ClassMetadata, whose field objects are created once when
            // the nested class is first used.
            get { return ReportDefinition.ClassMetadata.Instance; }
        }

        #endregion

        #region Get Entity Type

        private static readonly Type _type = typeof( ReportDefinition );

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion

        #region Report Definition Code Id And Code Equality Checker

        /// <summary>
        /// Treats codes as equal when their Code strings match after ToUpper, so a change in case
        /// alone does not cause a delete and an add. The hash uses the same uppercased text to stay
        /// consistent with Equals.
        /// </summary>
        private sealed class ReportDefinitionCodeIdAndCodeComparer : IEqualityComparer<ReportDefinitionCode>
        {
            public bool Equals( ReportDefinitionCode first, ReportDefinitionCode second )
            {
                return ( first.Code.ToUpper() == second.Code.ToUpper() );
            }

            public int GetHashCode( ReportDefinitionCode obj )
            {
                return obj.Code.ToUpper().GetHashCode();
            }
        }

        #endregion

        #region ClassMetadata (Type-Safe Reflection)

        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// Arguments are the property name, a flag that is true exactly for the columns mapped
            /// NOT NULL, the varchar length (0 for the varchar(MAX) templates, null for
            /// non-strings) and the CLR type.
            /// </summary>
            public PropertyMetadata ReportDefinitionId = new PropertyMetadata( "ReportDefinitionId", true, null, typeof( Int32 ) );
            public PropertyMetadata WorkspaceId = new PropertyMetadata( "WorkspaceId", true, null, typeof( Int32 ) );
            public PropertyMetadata ProjectId = new PropertyMetadata( "ProjectId", false, null, typeof( Int32 ) );
            public PropertyMetadata IsPublic = new PropertyMetadata( "IsPublic", true, null, typeof( Boolean ) );
            public PropertyMetadata IsPublished = new PropertyMetadata( "IsPublished", true, null, typeof( Boolean ) );
            public PropertyMetadata ReportDefinitionName = new PropertyMetadata( "ReportDefinitionName", true, 80, typeof( String ) );
            public PropertyMetadata Description = new PropertyMetadata( "Description", false, 500, typeof( String ) );
            public PropertyMetadata Template = new PropertyMetadata( "Template", true, 0, typeof( String ) );
            public PropertyMetadata ExecutableTemplate = new PropertyMetadata( "ExecutableTemplate", true, 0, typeof( String ) );
            public PropertyMetadata RowVersion = new PropertyMetadata( "RowVersion", true, null, typeof( Byte[] ) );

            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        #endregion

    }
}
