/*
 * Edits a randomization configuration that is read from the page's DataCache and changed in place
 * through panels for attributes, treatment groups and stratification factors, plus a variable
 * finder. Adding or removing a prognostic factor changes Entity and then rebinds the page.
 * OnValidate first saves the active panels into Entity, then checks Entity for validation errors,
 * and OnSave writes it through RandomizationManager. The variable searcher is built once under
 * VariableFinderDataCacheKey, and later lookups read it back from the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.Projects;
using CymeVik.Business.Randomizers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd.RandomizationDataSet;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

    public class Randomizations_Configure : UpdateEntityBasePage<RandomizationConfiguration>
    {
        private const string VariableFinderDataCacheKey = "VariableFinderDataCacheKey";

        protected UpdatePanel NavigationUpdatePanel;
        protected NavigationPanel NavigationPanel;
        protected ActivationButton AttributesButton;
        protected ActivationButton TreatmentGroupButton;
        protected ActivationButton StratificationFactorsButton;
        protected ActivationButton VariableFinderButton;
        protected ActivatableControlPanel ActivatableControlPanel;
        protected Randomizations_Controls_Attributes Attributes;
        protected Randomizations_Controls_TreatmentGroupList TreatmentGroupList;
        protected Randomizations_Controls_StratificationFactors StratificationFactors;
        protected Variables_Controls_Finder VariableFinder;

        public Randomizations_Configure()
        {
            SetActivatedControlPanelPreferenceOnAdd = true;
        }

        protected bool CanHaveStratificationFactors
        {
            // True only when both conditions hold. For example, a project that screens subjects
            // but uses a method other than Minimization yields false.
            get { return ContextManager.Current.CurrentProject.AreSubjectsScreened && Entity.RandomizationMethod == RandomizationMethod.Minimization; }
        }

        protected bool CanUpdateConfiguration
        {
            // The configuration stays editable only while no subject has been randomized.
            // VariableFinder_IsSelectable applies the same zero test.
            get { return Entity.NumberOfSubjectsRandomized == 0; }
        }

        public override bool OnSave()
        {
            RandomizationManager.UpdateData(Entity);

            return true;
        }

        public override bool OnValidate()
        {
            // Active panels copy their input into Entity before GetValidationErrors runs, so
            // errors reflect the latest edits. Inactive panels are not saved here.
            if (TreatmentGroupList.IsActive)
            {
		        TreatmentGroupList.Save();
            }

            if (Attributes.IsActive)
            {
		        Attributes.Save();
            }

            var validations = Entity.GetValidationErrors();

            // On any error, the page switches to the attributes panel, adds the errors to
            // Page.Validators and returns false without calling base.OnValidate.
            if (validations.Count > 0)
            {
                TreatmentGroupList.Deactivate();

                Attributes.ReDataBind();
                Attributes.Activate();

                Page.Validators.Add(new FailedValidation(validations));

                return false;
            }

            return base.OnValidate();
        }

        public List<TreatmentGroupRow> TreatmentGroupList_GetData()
        {
            var randomization = DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration);

            // An empty filter and sort with CurrentRows returns every row except those in the
            // Deleted state.
            var treatmentGroupList = (TreatmentGroupRow[]) randomization.DataSet.TreatmentGroup.Select("", "", DataViewRowState.CurrentRows);

            return treatmentGroupList.ToList();

        }

        protected override IDictionary GetDataCacheParameters()
        {
            // No page-specific keys are added, so the cache is keyed only by the global
            // parameters.
            var dictionary = ContextManager.Current.GetGlobalParameters();

            return dictionary;
        }

        protected override RandomizationConfiguration GetEntity()
        {
            return DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration);
        }

        /// <summary>
        /// VariableFinder_ItemRemoved also reuses this handler, so removing a factor through either
        /// control takes the same path.
        /// </summary>
        protected void StratificationFactors_Delete(int entityId, object sender, EventArgs e)
        {
            Entity.RemovePrognosticFactor(entityId);

            ReDataBind();
        }

        protected List<DataRow> StratificationFactors_GetData()
        {
            var config = Entity;

            return config.PrognosticFactors.ToList();
        }

        protected void StratificationFactors_ItemAdded(int entityId, object sender, EventArgs e)
        {
            var variableFinderGetData = VariableFinder_GetData();
    
            // The cached searcher supplies the variable's Name and Category, which
            // AddPrognosticFactor stores with the id.
            var entity = variableFinderGetData.FindVariable(entityId, null);
            
            Entity.AddPrognosticFactor(entityId, entity.Name, entity.Category);

            ReDataBind();
        }

        protected void TreatmentGroup_DeleteItem(int entityId, object sender, ListViewCommandEventArgs e)
        {
            // Only the treatment group list is rebound after the delete, not the whole page.
            var randomization = DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration);

            randomization.DeleteTreatmentGroup(entityId);

            TreatmentGroupList.DataBind();
        }

        protected ISearcher VariableFinder_GetData()
        {
            // The searcher is created at most once per cache, and every later call returns that
            // same instance.
            if (!DataCache.Contains(VariableFinderDataCacheKey))
            {
                // Calling CurrentProjectId.Value throws when there is no current project id.
                var searcher = ProjectSearcherManager.RandomizationSearcher(CustomerId, ContextManager.Current.CurrentProjectId.Value);

                DataCache.AddCachedObject(VariableFinderDataCacheKey, searcher);
            }

            return DataCache.GetCachedObject<ISearcher>(VariableFinderDataCacheKey);
        }

        protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
        {
            // A variable counts as included exactly when it is already a prognostic factor of
            // Entity.
            return Entity.HasPrognosticFactor(entityId);
        }

        protected bool VariableFinder_IsSelectable(int entityid, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalid)
        {
            return Entity.NumberOfSubjectsRandomized == 0;
        }

        /// <summary>
        /// This does the same lookup as StratificationFactors_ItemAdded, but it does not rebind the
        /// page afterwards.
        /// </summary>
        protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
        {
            var variableFinderGetData = VariableFinder_GetData();

            var entity = variableFinderGetData.FindVariable(e.EntityId, null);

            Entity.AddPrognosticFactor(e.EntityId, entity.Name, entity.Category);
        }

        protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
        {
            StratificationFactors_Delete(e.EntityId, sender, e);
        }

        protected void Attributes_RandomizationMethodChanged(object sender, EventArgs e)
        {
            // Attributes are saved first so that Entity holds the new method, and values derived
            // from it, such as CanHaveStratificationFactors, are current before the navigation
            // panel rebinds and refreshes.
            Attributes.Save();

            NavigationUpdatePanel.DataBind();
            NavigationUpdatePanel.Update();
        }
    }
