/*
 * Configures a project's randomization by editing the cached RandomizationConfiguration through
 * child controls for attributes, treatment groups and stratification factors, plus a variable
 * finder. Finder and list events add or remove stratification factors on the entity. Validation
 * first saves the active child controls into the entity and then reports the entity's own errors
 * by reopening the attributes panel. Saving writes the entity through
 * RandomizationManager.UpdateData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Projects;
using CymeVik.Business.Randomizers;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using System.Web.UI;

public partial class Randomizations_Configure : UpdateEntityBasePage<RandomizationConfiguration> {
	protected UpdatePanel NavigationUpdatePanel;
	protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton TreatmentGroupButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton StratificationFactorsButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton VariableFinderButton;
	protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
	protected Randomizations_Controls_Attributes Attributes;
	protected Randomizations_Controls_TreatmentGroupList TreatmentGroupList;
	protected Randomizations_Controls_StratificationFactors StratificationFactors;
	protected Variables_Controls_Finder VariableFinder;

	/// <summary>
	/// nameof makes the key string equal to the constant's own name.
	/// </summary>
	const string VariableFinderDataCacheKey = nameof(VariableFinderDataCacheKey);
	
	/// <summary>
	/// Stratification factors apply only to screened projects using permuted blocks.
	/// </summary>
	protected bool CanHaveStratificationFactors {
		get { return ContextManager.Current.CurrentProject.AreSubjectsScreened && Entity.RandomizationMethod == RandomizationMethod.PermutedBlock; }
	}

	/// <summary>
	/// True only while no subject has been randomized. VariableFinder_IsSelectable applies the same
	/// rule.
	/// </summary>
	protected bool CanUpdateConfiguration {
		get { return Entity.NumberOfSubjectsRandomized == 0; }
	}

	public Randomizations_Configure() {
		SetActivatedControlPanelPreferenceOnAdd = true;
	}

	public override bool OnSave() {
		RandomizationManager.UpdateData(Entity);
		return true;
	}

	/// <summary>
	/// Active child controls are saved first so that GetValidationErrors sees their edits. On any
	/// error, the attributes panel is rebound and activated in place of the treatment groups. A
	/// FailedValidation holding the messages is then added to the page validators, and the method
	/// returns false.
	/// </summary>
	public override bool OnValidate() {
		if (TreatmentGroupList.IsActive)
			TreatmentGroupList.Save();

		if (Attributes.IsActive)
			Attributes.Save();

		var messages = Entity.GetValidationErrors();
		if (messages.Count > 0) {
			TreatmentGroupList.Deactivate();
			Attributes.ReDataBind();
			Attributes.Activate();

			Page.Validators.Add(new FailedValidation(messages));

			return false;
		}

		return base.OnValidate();
	}

	public List<RandomizationDataSet.TreatmentGroupRow> TreatmentGroupList_GetData() {
		return DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration).DataSet.TreatmentGroup.Select().Cast<RandomizationDataSet.TreatmentGroupRow>().ToList();
	}

	protected override IDictionary GetDataCacheParameters() {
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override RandomizationConfiguration GetEntity() {
		return DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration);
	}

	/// <summary>
	/// Removes the factor by entity id and rebinds the page. The finder's remove event is also
	/// routed here.
	/// </summary>
	protected void StratificationFactors_Delete(int entityId, object sender, EventArgs e) {
		Entity.RemoveStratificationFactor(entityId);

		ReDataBind();
	}

	protected List<DataRow> StratificationFactors_GetData() {
		return Entity.StratificationFactors.ToList();
	}

	/// <summary>
	/// Looks the variable up through the cached searcher to get its name and category for the new
	/// factor, then rebinds. VariableFinder_ItemAdded does the same without rebinding.
	/// </summary>
	protected void StratificationFactors_ItemAdded(int entityId, object sender, EventArgs e) {
		var variable = VariableFinder_GetData().FindVariable(entityId, null);
		Entity.AddStratificationFactor(entityId, variable.Name, variable.Category);

		ReDataBind();
	}

	protected void TreatmentGroup_DeleteItem(int entityId, object sender, ListViewCommandEventArgs e) {
		DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration).DeleteTreatmentGroup(entityId);
		TreatmentGroupList.DataBind();
	}

	/// <summary>
	/// The searcher is built once, kept in the data cache under VariableFinderDataCacheKey, and
	/// reused by later calls. CurrentProjectId.Value throws if no project id is set.
	/// </summary>
	protected ISearcher VariableFinder_GetData() {
		if (!DataCache.Contains(VariableFinderDataCacheKey)) {
			var searcher = ProjectSearcherManager.RandomizationSearcher(CustomerId, ContextManager.Current.CurrentProjectId.Value);
			DataCache.AddCachedObject(VariableFinderDataCacheKey, searcher);
		}

		return DataCache.GetCachedObject<ISearcher>(VariableFinderDataCacheKey);
	}

	/// <summary>
	/// A variable counts as included when it is already a stratification factor. The search type,
	/// group and interval are ignored.
	/// </summary>
	protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId) {
		return Entity.HasStratificationFactor(entityId);
	}

	protected bool VariableFinder_IsSelectable(int entityid, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalid) {
		return Entity.NumberOfSubjectsRandomized == 0;
	}

	protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e) {
		var variable = VariableFinder_GetData().FindVariable(e.EntityId, null);
		Entity.AddStratificationFactor(e.EntityId, variable.Name, variable.Category);
	}

	protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e) {
		StratificationFactors_Delete(e.EntityId, sender, e);
	}

	/// <summary>
	/// Saves the attributes so the entity holds the new method before the navigation panel is
	/// rebound and refreshed. CanHaveStratificationFactors depends on that method.
	/// </summary>
	protected void Attributes_RandomizationMethodChanged(object sender, EventArgs e) {
		Attributes.Save();

		NavigationUpdatePanel.DataBind();
		NavigationUpdatePanel.Update();
	}
}
