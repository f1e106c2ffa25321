/*
 * Edits an enrolled subject's project variables and writes them back with change reasons.
 * ItemProvider builds a DataEntryDataSetAdapter from the subject's variable data once and caches
 * it under "DataEntryDataSetAdapter". The table of contents, Persist and the upgrade handler all
 * work on that cached adapter. OnSave saves attribute values and collects changed values, then
 * either opens the change reason dialog or persists. Persist writes the ProjectSubject rows, then
 * the variable data, copies the returned completion status onto the enrollment and updates the
 * subject. GetEntity sends subjects that are not enrolled, or whose enrollment is retired, to the
 * identity update page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business;
using CymeVik.Business.Membership;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Utility;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Data.Value;
using CymeVik.Data.ValueObjects;
using CymeVik.Data.ValueObjects.Domain;
using CymeVik.Data.ValueObjects.Security;
using CymeVik.Data.ValueObjects.Formatting.Message;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Common.List;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Grid;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Variables;

public partial class Subjects_Update : DataEntryUpdateBasePage<Subject>
{
    #region Properties
    protected override IVariablePanelItemProvider ItemProvider
    {
        get
        {
            // The adapter is built only on a cache miss, so later reads return the same instance
            // and the edits held in its dataset. ProjectId and Entity.SubjectId must have values
            // here.
            if( !DataCache.Contains( "DataEntryDataSetAdapter" ) )
            {
				bool IsInProject = Entity.Enrollment.IsInProject;
				VariableDataEntryDataSet data = SubjectDataEntryManager.GetData(CustomerId, ProjectId.Value, Entity.SubjectId.Value, IsInProject);
                IDictionary<int, string> dependantSubjectExternalVariableValues = VariableManager.SelectProjectSubjectExternalDependantVariableValues(ProjectId.Value, Entity.SubjectId.Value);
				var adapter = new DataEntryDataSetAdapter( UserId, ProjectId.Value, Entity.SubjectId.Value, data, dependantSubjectExternalVariableValues );
                
                // The variable group set expression is derived from the same dataset the adapter
                // wraps.
                adapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(data));

				DataCache.AddCachedObject( "DataEntryDataSetAdapter", adapter );
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>( "DataEntryDataSetAdapter" );
        }
    }
    protected override App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanelControl
    {
        get { return this.DataEntryPanel; }
    }
    protected override Encounter Encounter
    {
        get { return null; }
    }
    protected override Subject Subject
    {
        get { return this.Entity; }
    }
    protected override BaseUserControl TableOfContentsControl
    {
        get { return this.TableOfContents; }
    }

    protected IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites
    {
        get { return this.SessionManager.AuthorizationContext.GetProject( this.ProjectId.Value )
                .GetProjectSitesForRole( UserRoleEnum.SUBJECT_MANAGEMENT ); }
    }

    protected string SubjectName
    {
        get
        {
            // Returns an empty string when the project hides subject names.
            if (!this.ProjectValue.IsSubjectNameShown)
            {
                return "";
            }
            
            var s = this.Entity;
            // "Ann", "B" and "Lee" give "Ann B Lee"; an empty middle initial leaves two spaces
            // between the names.
            return s.FirstName + " " + s.MiddleInitial + " " + s.LastName;
        }
    }
    #endregion

    #region Constructor
    public Subjects_Update()
    {
        // OnSave clears the dirty state itself, and only after persisting, so the page stays dirty
        // while change reasons are still missing.
        this.ResetDirtyStateOnSave = false;
    }
    #endregion

    #region Methods

    public override bool OnSave()
    {
        // Attribute values are only collected while the attributes panel is visible, which is on
        // page 1.
        if( Attributes.Visible )
        {
            Attributes.Save();
        }

		TableOfContents.ReDataBind();

        // The collection is updated before the check so HasAllChangeReasons covers the latest
        // edits.
        ChangedValueCollection.Update();

        // With reasons missing, nothing is written and the dialog asks for them; OnSave returns
        // true on both paths.
        if( !ChangedValueCollection.HasAllChangeReasons )
        {
            ShowDialog( "ready", "_changeReasonDialog", null, false );
        }
        else
        {
            Persist();
            // if we just submitted change reasons, we are no longer dirty - reset them
            this.ResetDirtyState();
        }

        return true;
    }
    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        IDictionary dictionary = ContextManager.Current.GetGlobalParameters();
        // These entries become part of the cache parameters used by the subject loader.
        dictionary.Add( "includeUserInfo", false );
        dictionary.Add( "subjectId", EntityId ); ;
        dictionary.Add( "usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles );
        return dictionary;
    }
    protected override Subject GetEntity()
    {
        var dataCacheKey = SubjectsDataLoaders.SubjectWithProjectData;
        // For a new entity, a fresh Subject is placed under the loader's key so the read below
        // returns it instead of loading one.
        if( this.IsNewEntity( dataCacheKey ) )
        {
            Subject newSubject = new Subject( this.CustomerId, this.UserId );

            DataCache.AddCachedObject( dataCacheKey, newSubject );
        }

        Subject fetchedSubject = this.DataCache.GetCachedObject<int, ProjectValue, int, bool, Subject>( dataCacheKey );

        // if subject is no longer enrolled as subject, return to persistent search page
        if( fetchedSubject.Enrollment == null || fetchedSubject.Enrollment.EnrollmentStatus == EnrollmentStatus.RETIRED )
        {
            ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
            PageLinks.Subjects.UpdateIdentity.UrlCreator( this.EntityId.Value ).Redirect();
            return null;
        }

        return fetchedSubject;
    }
    protected override int SubjectId
    {
        get { return Entity.SubjectId.Value; }
    }

    protected override void Persist()
    {
        // Nothing is written unless every changed value has a reason.
        if( ChangedValueCollection.HasAllChangeReasons )
        {
            // Add ProjectSubject & ProjectSubjectAudit rows
            ChangedValueCollection.SetChangeReasonInProvider( ItemProvider );

            // NOTE: because we are using datasets, we can't just use New and call update
            // For this page, we select the subject up front, so we can call update directly

            // Setup ProjectSubject-related data
			ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet);

            // Get the "outlive gray" variable group ids that are invalid
            var invalidVariableGroups = from vg in InvalidVariableGroups
                                        select vg.VariableGroupId;

            //Data in this case is the data adapter
            DataEntryDataSetAdapter data = (DataEntryDataSetAdapter)ItemProvider;
            // Document info is read before the update and the documents are flushed only after it.
            IList < BinaryDocumentInfo > docInfo = data.GetDocumentInfoList();
			// The returned completion status is stored on the enrollment so the following
			// SubjectManager.UpdateData writes the same status to the subject data.
			DataCompletionStatus completionCode = SubjectDataEntryManager.UpdateSubjectVariableData(UserId, 
				ProjectId.Value, Entity.SubjectId.Value, ProjectValue.AreSubjectsScreened, invalidVariableGroups.ToList(), data.DataSet, docInfo);
            
			data.FlushDocuments();

			Entity.Enrollment.ProjectSubject.DataCompletionStatus = completionCode;

			// A second persist sets the SubjectData row's DataCompletionStatus
			// to match the state in the ProjectSubject row.
			SubjectManager.UpdateData(Entity);
           
            // The return redirect happens only after all writes have finished.
            if (this.DidHitSaveAndReturn)
            {
                RedirectBackToOverviewPage();
            }

            ChangedValueCollection.Update();
        }
    }
    #endregion

    #region DataBinding

    protected IVariablePanelItemProvider TableOfContents_GetData()
    {
        var dataAdapter = this.ItemProvider;
        return dataAdapter;
    }
    #endregion

    #region Event Handlers

    protected void TableOfContents_NewPage( object sender, TableOfContentsEventArgs e )
    {
        // The attributes panel is visible only on page 1.
        Attributes.Visible = (e.PageNumber == 1);

        // If we're going off of 1, need to collect Attribute values
        if( e.LastPageNumber == 1 )
        {
            Attributes.Save();
        }

        BaseTableOfContents_NewPage( sender, e );
    }

    protected void UpgradeButton_Click( object sender, EventArgs e )
    {
        var dataAdapter = ( DataEntryDataSetAdapter )ItemProvider;

        // The current dataset is upgraded against previousData, and a new adapter built from
        // previousData then replaces the cached one, so ItemProvider returns it from now on.
        VariableDataEntryDataSet previousData = SubjectVariableDAO.SelectData(CustomerId, ProjectId.Value, null, true);

        var dataEntryEntity = new DataEntryEntity( false, dataAdapter.DataSet );
        dataEntryEntity.Upgrade( Entity.SubjectId.Value, ProjectId.Value, SqlInt32.Null, previousData );

        int userId = UserId;
        DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter( userId, ProjectId.Value, Entity.SubjectId.Value, null, previousData, null );
        this.DataCache.ReplaceCachedObject( "DataEntryDataSetAdapter", adapter );

		// The upgrade is marked as done and the table of contents' cached page groups are cleared
		// so it rebuilds its pages from the new adapter. ForceDirty leaves the upgraded data
		// marked as unsaved.
		Entity.Enrollment.ProjectSubject.CanUpgrade = false;
		TableOfContents.ClearPagingVariableGroupCache();
        ReDataBind();
        ForceDirty();
    }

    private void Page_Load( object sender, EventArgs e )
    {
        if( !Page.IsPostBack )
        {
            // On first load the panel and the table of contents both start on page 1, so they
            // agree on the current page.
            DataEntryPanel.PageNumber = 1;
            TableOfContents.PageNumber = 1;
        }

        // Add control ids to enable re-databinding
        Attributes.AddVariableControlIds( DataEntryPanel );
    }
    #endregion
}
