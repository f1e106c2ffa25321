using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	/// <summary>
	/// Builds its children only on data binding; the control count it returns is the number of
	/// variable groups from the item provider, not only those displayed.
	/// </summary>
	public class DataEntryPanel : CompositeDataBoundControl
	{
		private const string NotCollectedVariableGroupIdsControlId = "NotCollectedVariableGroupIds";
		private const string NotCollectedVariableIdsControlId = "NotCollectedVariableIds";
		private IList<IVariableGroupExt> _displayedVariableGroups;
		private HtmlInputHidden _notCollectedVariableGroupIds;
		private HtmlInputHidden _notCollectedVariableIds;
		private readonly List<Control> _variableControls = new List<Control>();
		/// <summary>
		/// Cleared by RemoveAllNotCollected so that posted not-collected ids do not overwrite the
		/// provider's state when children are built afterwards.
		/// </summary>
		private bool _useNotCollectedFromRequest = true;
		private VariablePanelScriptHelper _variablePanelScriptHelper;

		public DataEntryPanel()
		{
			DisplayContext = new DataEntryPanelDisplayContext();
		}

		public DataEntryPanelDisplayContext DisplayContext { get; private set; }

		public IList<IVariableGroupExt> DisplayedVariableGroups
		{
			get { return _displayedVariableGroups; }
		}

		public IList<IVariableGroupExt> InvalidVariableGroups
		{
			get
			{
				IList<IVariableGroupExt> invalidVariableGroups = new List<IVariableGroupExt>();
				foreach (VariableGroupPanel panel in ControlUtils.FindAllControls<VariableGroupPanel>(this))
				{
					if (!panel.IsValid)
						invalidVariableGroups.Add(panel.VariableGroup);
				}

				return invalidVariableGroups;
			}
		}

		public int? PageNumber
		{
			get
			{
				// Null means no paging: every variable group is shown.
				return (int?)ViewState["PageNumber"];
			}
			set
			{
				ViewState["PageNumber"] = value;
			}
		}

		public bool ReadOnly { get; set; }
		public bool RecalculateAllVariableGroupDependencies { get; set; }

		public List<Control> VariableControls
		{
			get
			{
				return _variableControls;
			}
		}

		private IVariablePanelItemProvider ItemProvider
		{
			get
			{
				return DisplayContext.ItemProvider;
			}
		}

		public override void RenderControl(HtmlTextWriter writer)
		{
			if ((_displayedVariableGroups != null) && (_displayedVariableGroups.Count > 0))
			{
				// The startup script gets the client ids of all variable controls, so this must
				// run after child controls exist; with nothing displayed the panel is hidden and
				// no script is registered.
				ScriptManager.RegisterStartupScript(this, GetType(), "DEP", _variablePanelScriptHelper.GetInlineScript(GetVariableControlIds()), true);
			}
			else
			{
				this.Visible = false;
			}

			base.RenderControl(writer);
		}

		/// <summary>
		/// Calls the calculate variable group data entry status method on the ItemProvider.
		/// </summary>
		/// <param name="calcluateAllVariableGroups">True to update the status of all variable groups.</param>
		public void CalculateVariableGroupStatuses(bool calcluateAllVariableGroups)
		{
			HashSet<int> variableGroups = null;
			if (!calcluateAllVariableGroups)
			{
				// Leaving the set null asks the provider to recalculate every group rather than
				// only the displayed ones.
				variableGroups = DisplayedVariableGroups.ToHashSet(vg => vg.VariableGroupId);
			}

			DisplayContext.ItemProvider.CalculateVariableGroupDataEntryStatus(variableGroups);
		}

		/// <summary>
		/// Enables or disables all BaseValidators contained in this control.
		/// </summary>
		/// <param name="enable">true to enable all contained validators.</param>
		public void EnableValidators(bool enable)
		{
			foreach (BaseValidator validator in ControlUtils.FindAllControls<BaseValidator>(this))
			{
				validator.Enabled = enable;
				validator.EnableClientScript = enable;
			}
		}

		/// <summary>
		/// Removes all not collected variable groups from ItemProvider.
		/// Do not use before rendering the DataEntryPanel.
		/// </summary>
		public void RemoveAllNotCollected()
		{
			_useNotCollectedFromRequest = false;
			ItemProvider.RemoveAllNotCollected();
		}

		/// <summary>
		/// Creates the variable group panels and adds hidden form fields to the control.
		/// </summary>
		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			if (!dataBinding)
			{
				// Skip the basic implementation of CreateChildControls when creating databound controls.
				return 0;
			}

			// The not-collected hidden fields go first so they are in place before the groups and
			// external variables that follow.
			AddNotCollectedVariableIds();

			if (ReadOnly)
			{
				Controls.Add(new LiteralControl("<div class='DataEntryPanel ReadOnly'>"));
			}
			else
			{
				Controls.Add(new LiteralControl("<div class='DataEntryPanel'>"));
			}

			IList<IVariableGroupExt> allVariableGroups = ItemProvider.GetVariableGroups();

			// The script helper needs the displayed groups, so panel creation must come before it.
			_displayedVariableGroups = CreateVariableGroupPanels(allVariableGroups);
			_variablePanelScriptHelper = new VariablePanelScriptHelper(ItemProvider, allVariableGroups, DisplayedVariableGroups, DisplayContext.IntervalId, ReadOnly, DisplayContext.Preview, RecalculateAllVariableGroupDependencies);

			AddHiddenVariableValues(_variablePanelScriptHelper.GetExternalVariables());

			Controls.Add(new LiteralControl("</div>"));

			return allVariableGroups.Count;
		}

		/// <summary>
		/// Registers CSS, inline script and URL includes with the client page.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// Null when children were never built by data binding; nothing is registered then.
			if (_variablePanelScriptHelper == null)
				return;

			ProjectValue project = DisplayContext.Project;
			if (project == null)
			{
				if (ContextManager.Current.CurrentProjectId != null)
					project = ProjectValueCache.GetValue(ContextManager.Current.CurrentProjectId.Value);
			}

			if (project != null)
			{
				if (!string.IsNullOrEmpty(project.DataEntryCss))
				{
					string styleScript = string.Format("<style>{0}</style>", project.DataEntryCss);
					// Inserted at index 0 so the project's style block renders before the panel
					// markup.
					Controls.AddAt(0, new LiteralControl(styleScript));
				}

				if (!string.IsNullOrEmpty(project.DataEntryScript))
				{
					ScriptManager.RegisterClientScriptBlock(this, GetType(), "ProjectGlobalCode", project.DataEntryScript, true);
				}
			}

			if (!DisplayContext.InlineScript)
			{
				List<string> urlIncludes = _variablePanelScriptHelper.GetUrlIncludes(DisplayContext.CustomerId, DisplayContext.Preview);
				int i = 1;
				// Keys are numbered from 1 so each include registers under its own key; a repeated
				// key would be ignored.
				foreach (string url in urlIncludes)
					ScriptManager.RegisterClientScriptInclude(this, GetType(), "SCH.Script" + i++, url);
			}
			else
			{
				string script = _variablePanelScriptHelper.GetScript(DisplayContext.CustomerId, DisplayContext.Preview);
				ScriptManager.RegisterClientScriptBlock(this, GetType(), "VGDScript", script, true);
			}
		}

		/// <summary>
		/// Adds HtmlInputHidden controls for each variable in the panel.
		/// </summary>
		private void AddHiddenVariableValues(IList<IVariableExt> variables)
		{
			AddSystemVariableValues();

			foreach (IVariableExt variable in variables)
			{
				// System variables are skipped here because AddSystemVariableValues already added
				// them from the system value provider, and a second control would repeat the "vid"
				// id.
				if (!SystemVariableEnum.IsSystemVariable(variable.VariableId))
					AddVariableHiddenControl(variable, ItemProvider, true);
			}
		}

		/// <summary>
		/// Adds hidden controls to a control that keeps track of not collected variable
		/// groups and variables. 
		/// </summary>
		private void AddNotCollectedVariableIds()
		{
			// Create a hidden field to save the not collected ids.
			_notCollectedVariableGroupIds = new HtmlInputHidden();
			_notCollectedVariableGroupIds.ID = NotCollectedVariableGroupIdsControlId;
			Controls.Add(_notCollectedVariableGroupIds);

			// Load values from item provider.  Add from request onto _notCollectedVariableGroupIds.Value
			// if appropriate. The hidden fields containing the ids of non-collected variables and variable
			// groups need to be refreshed when the data entry page is refreshed.
			// However, when in preview mode, we want to leave the hidden fields unchanged so that they can
			// be passed on to the next preview page when fetching a variable group.
			if (!DisplayContext.Preview)
			{
				_notCollectedVariableGroupIds.Value = ItemProvider.GetNotCollectedVariableGroupIds().GetDelimitedString(",");

				// Add values from the request if appropriate.
				AddValuesFromRequest(_notCollectedVariableGroupIds, true);
			}

			// Create a hidden field to save the not collected ids for individual variables.
			_notCollectedVariableIds = new HtmlInputHidden();
			_notCollectedVariableIds.ID = NotCollectedVariableIdsControlId;
			Controls.Add(_notCollectedVariableIds);

			// Load values from item provider.  Add from request onto _notCollectedVariableIds.Value.
			// if appropriate.
			if (!DisplayContext.Preview)
			{
				_notCollectedVariableIds.Value = ItemProvider.GetNotCollectedVariableIds().GetDelimitedString(",");

				// Add values from the request if appropriate.
				AddValuesFromRequest(_notCollectedVariableIds, false);
			}
		}

		/// <summary>
		/// Adds an input hidden field for a system variable.
		/// </summary>
		private void AddSystemVariableHiddenControl(SystemVariableEnum systemVariable)
		{
			AddSystemVariableHiddenControl(systemVariable, true);
		}

		/// <summary>
		/// Adds an input hidden field for a system variable with an optional value.
		/// </summary>
		private void AddSystemVariableHiddenControl(SystemVariableEnum systemVariable, bool assignValue)
		{
			Variable variable = SystemVariableManager.GetVariable(systemVariable.IntValue);
			AddVariableHiddenControl(variable, DisplayContext.SystemVariableValueProvider, assignValue);
		}

		/// <summary>
		/// Adds hidden variable controls for system variables.
		/// </summary>
		private void AddSystemVariableValues()
		{
			// This display context does not support system variables.
			if (DisplayContext.SystemVariableValueProvider == null)
				return;

			if (DisplayContext.AddSystemVariablesAsHidden)
			{
				AddSystemVariableHiddenControl(SystemVariableEnum.ReferenceId);
				// When names or the project-specific id are not shown, the field is still added
				// but left without a value.
				AddSystemVariableHiddenControl(SystemVariableEnum.FirstName, DisplayContext.Project.IsSubjectNameShown);
				AddSystemVariableHiddenControl(SystemVariableEnum.MiddleInitial, DisplayContext.Project.IsSubjectNameShown);
				AddSystemVariableHiddenControl(SystemVariableEnum.LastName, DisplayContext.Project.IsSubjectNameShown);
				AddSystemVariableHiddenControl(SystemVariableEnum.ProjectSpecificId, DisplayContext.Project.UseProjectSpecificId);
				AddSystemVariableHiddenControl(SystemVariableEnum.RewardPoints);
				AddSystemVariableHiddenControl(SystemVariableEnum.ScreeningDate);
				AddSystemVariableHiddenControl(SystemVariableEnum.EnrollmentDate);
				AddSystemVariableHiddenControl(SystemVariableEnum.SiteName);
			}
			else
			{
				// Even without system variables as hidden fields, disabled name and id fields are
				// still added empty.
				if (!DisplayContext.Project.UseProjectSpecificId)
					AddSystemVariableHiddenControl(SystemVariableEnum.ProjectSpecificId, false);

				if (!DisplayContext.Project.IsSubjectNameShown)
				{
					AddSystemVariableHiddenControl(SystemVariableEnum.FirstName, false);
					AddSystemVariableHiddenControl(SystemVariableEnum.MiddleInitial, false);
					AddSystemVariableHiddenControl(SystemVariableEnum.LastName, false);
				}
			}

			if (DisplayContext.Project.UseRandomization)
			{
				AddSystemVariableHiddenControl(SystemVariableEnum.RandomizationId);
				AddSystemVariableHiddenControl(SystemVariableEnum.TreatmentCode);
			}

			if (DisplayContext.IntervalId != null)
			{
				if (DisplayContext.AddEncounterDateAsHidden)
					AddSystemVariableHiddenControl(SystemVariableEnum.EncounterDate);

				AddSystemVariableHiddenControl(SystemVariableEnum.IntervalName);
				AddSystemVariableHiddenControl(SystemVariableEnum.EncounterRewardPoints);
			}
		}

		/// <summary>
		/// Adds values from the request to a control to keep track of not collected variable
		/// groups and variables. 
		/// </summary>
		private void AddValuesFromRequest(HtmlInputControl control, bool isVariableGroup)
		{
			if (!_useNotCollectedFromRequest)
				return;

			// Get the list of not collected ids from the control.
			var notCollectedIds = Page.Request.Params[control.UniqueID];
			if (notCollectedIds == null)
				return;

			// Remove the previous not collected ids.
			if (isVariableGroup)
			{
				foreach (var notCollectedId in ItemProvider.GetNotCollectedVariableGroupIds())
					ItemProvider.RemoveNotCollectedVariableGroup(notCollectedId);
			}
			else
			{
				foreach (var notCollectedId in ItemProvider.GetNotCollectedVariableIds())
					ItemProvider.RemoveNotCollectedVariable(notCollectedId);
			}

			if (!string.IsNullOrEmpty(notCollectedIds))
			{
				// Loop through the not collected ids found on the request and add them to the item provider.
				foreach (var id in notCollectedIds.Split(new[] {','}))
				{
					if (!string.IsNullOrEmpty(id))
					{
						// Empty entries, such as from a trailing comma, are skipped; a non-numeric
						// entry is left to ChangeType.
						int notCollectedId = id.ChangeType<int>();
						if (isVariableGroup)
							ItemProvider.AddNotCollectedVariableGroup(notCollectedId);
						else
							ItemProvider.AddNotCollectedVariable(notCollectedId);
					}
				}


				// Get the value for the hidden control back out of the ItemProvider.
				if (isVariableGroup)
					control.Value = ItemProvider.GetNotCollectedVariableGroupIds().GetDelimitedString(",");
				else
					control.Value = ItemProvider.GetNotCollectedVariableIds().GetDelimitedString(",");
			}
		}

		/// <summary>
		/// Adds a hidden control for a variable.
		/// </summary>
		private void AddVariableHiddenControl(IVariable variable, IVariablePanelValueProvider valueProvider, bool assignValue)
		{
			HtmlInputHidden hiddenVariable = new HtmlInputHidden();
			int variableId = variable.VariableId;
			// Id and name both use "vid" plus the variable id, so two hidden fields for one
			// variable would clash.
			hiddenVariable.ID = "vid" + variableId;
			hiddenVariable.Name = "vid" + variableId;
			hiddenVariable.Attributes["variableId"] = variableId.ToString(CultureInfo.InvariantCulture);
			hiddenVariable.Attributes["VariableGroupId"] = variable.VariableGroupId.ToString(CultureInfo.InvariantCulture);
			hiddenVariable.Attributes["class"] = "VariablePanel";

			Controls.Add(hiddenVariable);
			if (assignValue)
			{
				hiddenVariable.Value = valueProvider.GetVariableValue(variableId, variable.VariableType);

				// When an empty list repeater goes suddenly from one to two or more values,
				// the value provider must be updated.  Without this code, external variables
				// that accept input based on an empty list repeater do not receive values
				// if the user ignores the repeater.  (This has happened with hidden variables.)
				string valueFromRequest = Page.Request.Params[hiddenVariable.UniqueID];
				if (valueFromRequest != null)
				{
					valueFromRequest = valueFromRequest.Trim();
					// Compared after trimming both sides, so a difference only in surrounding
					// whitespace leaves the provider untouched.
					if ((hiddenVariable.Value == null ? null : hiddenVariable.Value.Trim()) != valueFromRequest)
					{
						valueProvider.SetVariableValue(variableId, valueFromRequest);
						hiddenVariable.Value = valueFromRequest;
					}
				}
			}

			// Mirrors the final value, including any posted value, into an attribute for the
			// client script.
			hiddenVariable.Attributes["variableValue"] = hiddenVariable.Value;
		}

		/// <summary>
		/// Creates the Variable group panels and adds them to the Control's collection..
		/// </summary>
		/// <returns>The displayed variable groups.</returns>
		private IList<IVariableGroupExt> CreateVariableGroupPanels(IList<IVariableGroupExt> allVariableGroups)
		{
			IList<IVariableGroupExt> displayedVariableGroups = new List<IVariableGroupExt>();
			int pageNumber = 1;
			bool firstPanelOnPage = true;
			foreach (IVariableGroupExt variableGroup in allVariableGroups)
			{
				// An empty id set means every group qualifies; otherwise only listed groups are
				// considered.
				if ((DisplayContext.SubjectDataEntryVariableGroupIds.Count > 0) &&
					(!DisplayContext.SubjectDataEntryVariableGroupIds.Contains(variableGroup.VariableGroupId)))
				{
					continue;
				}

				// A break on the first counted group does not start a new page, so numbering
				// begins at 1 on the first page.
				if (variableGroup.HasPageBreakBefore && (!firstPanelOnPage))
				{
					pageNumber++;
				}

				if ((!PageNumber.HasValue) || (PageNumber.Value == pageNumber))
				{
					displayedVariableGroups.Add(variableGroup);
					VariableGroupPanel panel = new VariableGroupPanel(firstPanelOnPage,
																	  DisplayContext,
																	  variableGroup,
																	  ReadOnly);
					panel.DataBind();
					Controls.Add(panel);
				}

				// Cleared for skipped-page groups too, so page breaks are counted across all
				// qualifying groups and not only those shown.
				firstPanelOnPage = false;
			}
			return displayedVariableGroups;
		}

		private string GetVariableControlIds()
		{
			// clientIds are split by comma.  IDs should not contain commas.
			_variableControls.AddRange(ControlUtils.FindAllControls<VariableTableRow>(this));
			_variableControls.AddRange(ControlUtils.FindAllControls<HtmlInputHidden>(this));
			_variableControls.AddRange(ControlUtils.FindAllControls<AnswerControl>(this)
															.Select(c => c.WebControl));
			// The not-collected fields are also HtmlInputHidden but hold no variable, so they are
			// removed from the list.
			_variableControls.Remove(_notCollectedVariableGroupIds);
			_variableControls.Remove(_notCollectedVariableIds);

			return ArrayUtils.Join(_variableControls
					 .Select(c => c.ClientID).ToList(), ",");
		}
	}
}
