/*
 * Edits a single subject medication. GetEntity either seeds the data cache with a new
 * SubjectMedication for the SubjectId page parameter or loads the persisted one, and the
 * Attributes control edits it. A selector dialog opened by SelectMedicationButton lists the
 * customer's medications and writes the chosen id back to the entity, and OnSave persists the
 * entity's data set. After each change, Attributes is rebound so the form shows the current
 * entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using CymeVik.Business.Medications;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using System.Web.UI;

public class SubjectMedications_Update : UpdateEntityBasePage<SubjectMedication>
{
    protected PageDescriptionPanel PageDescriptionPanel1;

   
    #region Utilities

    /// <summary>
    /// Extends the global parameters with the medication id, the current user's project roles and
    /// includeUserInfo set to false.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("subjectMedicationId", EntityId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        return parameters;
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// True once the id manager treats the entity's id as persisted, and false for a new record
    /// that has not been saved yet.
    /// </summary>
    public bool IsUpdate
    {
        get { return EntityIdManager.IsIdForPersistedEntity(Entity.SubjectMedicationId); }
    }

    protected Subject Subject
    {
        get
        {
            // subjectId is added only on first access so the key is never added twice; its value
            // comes from Entity, so Entity must be loadable at this point.
            if (!DataCache.Parameters.Contains("subjectId"))
                DataCache.Parameters.Add("subjectId", Entity.SubjectId);

            return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    #endregion

    #region EventHandlers

    public override bool OnSave()
    {
        // Attributes is rebound after the save so the form reflects the saved data set.
        SubjectMedicationManager.UpdateData(Entity.DataSet);
        Attributes.ReDataBind();
        return true;
    }

    #region EntityManipulation

    protected override SubjectMedication GetEntity()
    {
        Function<int, int, SubjectMedication> loader = SubjectMedicationDataLoaders.SubjectMedication;
        // For a new record, the cache is seeded with a fresh SubjectMedication built from UserId
        // and the SubjectId page parameter, so the GetCachedObject call below returns that object.
        if(IsNewEntity(loader))
        {
            var subjectId = PageParameters.Get<int>("SubjectId");
            var subjectMedication=new SubjectMedication(UserId, subjectId);
            DataCache.AddCachedObject(loader, subjectMedication);
        }

        return DataCache.GetCachedObject(loader, true);
    }

    #endregion


    #endregion

    protected SubjectMedications_Controls_Attributes Attributes;
    #region Selector
    protected ToolbarImageButton SelectMedicationButton;

	protected List<MedicationDataSet.MedicationRow> Selector_GetData()
	{
		return MedicationManager.SelectListData(CustomerId, false).ToList();
	}

    protected void SelectMedicationButton_Click(object sender, EventArgs e)
    {
        ShowDialog("_selector");
    }

    protected void Selector_Selected(object sender, MedicationSingleSelectorEventArgs e)
    {
        // Entity is updated before Attributes is rebound so the rebound controls show the chosen
        // medication, and the dialog is closed last.
        Entity.MedicationId = e.MedicationId;
        Attributes.ReDataBind();
        CloseDialog("_selector");
    }

    protected SaveAndContinueButton SaveAndContinueButton;
    #endregion
}
