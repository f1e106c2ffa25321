/*
 * Builds a data-bound composite control that renders the variable groups from the display
 * context's item provider as data entry panels, optionally limited to one page or to a chosen set
 * of groups. During data binding, CreateChildControls first adds hidden fields for NotCollected
 * group and variable ids and applies any posted values to the item provider. It then wraps the
 * group panels in a div and adds hidden inputs for system variables and for the variables the
 * script helper reports as external. OnPreRender injects the project's CSS and scripts.
 * RenderControl registers a startup script with the client ids of the variable controls, or hides
 * the panel when no group is shown. Child controls and the script helper exist only after a
 * binding pass, so the other steps depend on DataBind having run in the same request.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class DataEntryPanel : CompositeDataBoundControl
    {
        /// <summary>
        /// Ids of the two NotCollected hidden fields; AddValuesFromRequest reads the posted values
        /// back through the UniqueID derived from them.
        /// </summary>
        private const string NotCollectedVariableGroupIdsControlId = "NotCollectedVariableGroupIds";
        private const string NotCollectedVariableIdsControlId = "NotCollectedVariableIds";
        /// <summary>
        /// Set in CreateChildControls to the groups rendered on the current page; it stays null
        /// without a binding pass, which makes RenderControl hide the panel.
        /// </summary>
        private IList<IVariableGroupExt> _displayedVariableGroups;
        private HtmlInputHidden _notCollectedVariableGroupIds;
        private HtmlInputHidden _notCollectedVariableIds;
        /// <summary>
        /// Filled only by GetVariableControlIds during RenderControl, so it is empty when read
        /// before rendering.
        /// </summary>
        private readonly List<Control> _variableControls = new List<Control>();
        private VariablePanelScriptHelper _variablePanelScriptHelper;
        /// <summary>
        /// Cleared by RemoveAllNotCollected; to keep posted NotCollected fields from being applied,
        /// that call has to come before data binding builds the hidden fields.
        /// </summary>
        private bool _useNotCollectedFromRequest = true;

        public DataEntryPanel()
        {
            DisplayContext = new DataEntryPanelDisplayContext();
        }

        public DataEntryPanelDisplayContext DisplayContext { get; private set; }

        public IList<IVariableGroupExt> DisplayedVariableGroups
        {
            get { return _displayedVariableGroups; }
        }

        /// <summary>
        /// Recomputed on each read by walking every VariableGroupPanel in the subtree and
        /// collecting the group of each one whose IsValid is false; it is empty before the panels
        /// are built.
        /// </summary>
        public IList<IVariableGroupExt> InvalidVariableGroups
        {
            get
            {
                IList<IVariableGroupExt> invalidVariableGroups = new List<IVariableGroupExt>();
                IList<VariableGroupPanel> variableGroupPanels = ControlUtils.FindAllControls<VariableGroupPanel>(this);
                foreach (VariableGroupPanel variableGroupPanel in variableGroupPanels)
                {
                    if (!variableGroupPanel.IsValid)
                    {
                        invalidVariableGroups.Add(variableGroupPanel.VariableGroup);
                    }
                }
                return invalidVariableGroups;
            }
        }

        /// <summary>
        /// Stored in view state so it survives postbacks; null renders the groups of all pages (see
        /// CreateVariableGroupPanels).
        /// </summary>
        public int? PageNumber
        {
            get { return (int?) ViewState["PageNumber"]; }
            set { ViewState["PageNumber"] = value; }
        }

        public bool ReadOnly { get; set; }

        public bool RecalculateAllVariableGroupDependencies { get; set; }

        public List<Control> VariableControls
        {
            get { return _variableControls; }
        }

        private IVariablePanelItemProvider ItemProvider
        {
            get { return DisplayContext.ItemProvider; }
        }

        /// <summary>
        /// With groups displayed, a startup script under key "DEP" receives the comma-separated
        /// client ids of the variable controls; otherwise Visible is set to false before the base
        /// call, so nothing is written.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (_displayedVariableGroups != null && _displayedVariableGroups.Count > 0)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "DEP", _variablePanelScriptHelper.GetInlineScript(GetVariableControlIds()), true);
            }
            else
            {
                Visible = false;
            }
            base.RenderControl(writer);
        }

        /// <summary>
        /// A null id set asks the provider to recalculate every group; otherwise only the ids of
        /// DisplayedVariableGroups are passed, and that list is filled only by a binding pass.
        /// </summary>
        public void CalculateVariableGroupStatuses(bool calcluateAllVariableGroups)
        {
            HashSet<int> variableGroupIds = null;
            if (!calcluateAllVariableGroups)
            {
                variableGroupIds = CollectionUtils.ToHashSet(DisplayedVariableGroups, vg => vg.VariableGroupId);
            }
            DisplayContext.ItemProvider.CalculateVariableGroupDataEntryStatus(variableGroupIds);
        }

        /// <summary>
        /// Switches both the server check and the client-side script of every validator anywhere in
        /// the panel's subtree.
        /// </summary>
        public void EnableValidators(bool enable)
        {
            IList<BaseValidator> validators = ControlUtils.FindAllControls<BaseValidator>(this);
            foreach (BaseValidator validator in validators)
            {
                validator.Enabled = enable;
                validator.EnableClientScript = enable;
            }
        }

        /// <summary>
        /// Use this method to remove ALL NotCollected variables and variable groups from the data entry panel.
        /// This will also prevent the use of form variables to track new NotCollecteds.
        /// </summary>
        public void RemoveAllNotCollected()
        {
            _useNotCollectedFromRequest = false;
            ItemProvider.RemoveAllNotCollected();
        }

        /// <summary>
        /// Builds nothing when called without binding, for example when controls are recreated on a
        /// postback; the panel then has no children until DataBind runs again.
        /// </summary>
        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            if (!dataBinding)
            {
                return 0;
            }

            // The NotCollected fields go outside the wrapping div and ahead of the panels, so
            // posted NotCollected changes reach the item provider before the group panels are
            // built from it.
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
            // Only the groups that pass the id filter and page selection are kept as displayed;
            // the script helper below receives both lists.
            _displayedVariableGroups = CreateVariableGroupPanels(allVariableGroups);
            _variablePanelScriptHelper = new VariablePanelScriptHelper(ItemProvider, allVariableGroups, _displayedVariableGroups, DisplayContext.IntervalId, ReadOnly,
                                                                       DisplayContext.Preview, RecalculateAllVariableGroupDependencies);
            // Hidden variable inputs are added after the group panels but still inside the div.
            AddHiddenVariableValues(_variablePanelScriptHelper.GetExternalVariables());
            Controls.Add(new LiteralControl("</div>"));
            // Counts all groups from the provider, not only the displayed ones.
            return allVariableGroups.Count;
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);

            // Null when no binding pass ran in this request, so no project code or panel script is
            // registered.
            if (_variablePanelScriptHelper == null) { return; }

            // Falls back to the cached value for the current project id when the display context
            // carries no project.
            ProjectValue project = DisplayContext.Project ?? (ContextManager.Current.CurrentProjectId.HasValue ? ProjectValueCache.GetValue(ContextManager.Current.CurrentProjectId.Value) : null);
            if (project != null)
            {
                if (!string.IsNullOrEmpty(project.DataEntryCss))
                {
                    string style = string.Format("<style>{0}</style>", project.DataEntryCss);
                    // AddAt(0) puts the style block before every other child, including the hidden
                    // fields and the opening div.
                    Controls.AddAt(0, new LiteralControl(style));
                }
                if (!string.IsNullOrEmpty(project.DataEntryScript))
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "ProjectGlobalCode", project.DataEntryScript, true);
                }
            }

            // External mode registers one include per URL with keys SCH.Script1, SCH.Script2 and
            // so on, so every URL gets its own key.
            if (DisplayContext.InlineScript == false)
            {
                List<string> javaScriptFileLocations = _variablePanelScriptHelper.GetUrlIncludes(DisplayContext.CustomerId, DisplayContext.Preview);
                int i = 1;
                foreach (string javaScriptFileLocation in javaScriptFileLocations)
                {
                    ScriptManager.RegisterClientScriptInclude(this, GetType(), "SCH.Script" + i++, javaScriptFileLocation);
                }
            }
            else
            {
                string scriptText = _variablePanelScriptHelper.GetScript(DisplayContext.CustomerId, DisplayContext.Preview);
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "VGDScript", scriptText, true);
            }
        }

        /// <summary>
        /// System variable inputs come first; external variables with system ids are then skipped,
        /// because they are handled by AddSystemVariableValues with the system value provider.
        /// </summary>
        private void AddHiddenVariableValues(IList<IVariableExt> variables)
        {
            AddSystemVariableValues();
            foreach (IVariableExt variable in variables)
            {
                int variableId = variable.VariableId;

                if (SystemVariableEnum.IsSystemVariable(variableId))
                {
                    continue;
                }

                // Add hidden control for particular variable id
                AddVariableHiddenControl(variable, ItemProvider, true);
            }
        }

        /// <summary>
        /// Each field starts as the provider's current ids joined by commas, and a posted value may
        /// then replace them; in preview both fields stay empty and the request is not read.
        /// </summary>
        private void AddNotCollectedVariableIds()
        {
            _notCollectedVariableGroupIds = new HtmlInputHidden();
            _notCollectedVariableGroupIds.ID = NotCollectedVariableGroupIdsControlId;
            Controls.Add(_notCollectedVariableGroupIds);
            if (!DisplayContext.Preview)
            {
                _notCollectedVariableGroupIds.Value = StringUtils.GetDelimitedString(ItemProvider.GetNotCollectedVariableGroupIds(), ",");
                AddValuesFromRequest(_notCollectedVariableGroupIds, true);
            }

            _notCollectedVariableIds = new HtmlInputHidden();
            _notCollectedVariableIds.ID = NotCollectedVariableIdsControlId;
            Controls.Add(_notCollectedVariableIds);
            if (!DisplayContext.Preview)
            {
                _notCollectedVariableIds.Value = StringUtils.GetDelimitedString(ItemProvider.GetNotCollectedVariableIds(), ",");
                AddValuesFromRequest(_notCollectedVariableIds, false);
            }
        }

        private void AddSystemVariableHiddenControl(SystemVariableEnum systemVariable)
        {
            AddSystemVariableHiddenControl(systemVariable, true);
        }

        private void AddSystemVariableHiddenControl(SystemVariableEnum systemVariable, bool assignValue)
        {
            Variable variable = SystemVariableManager.GetVariable(systemVariable.IntValue);
            AddVariableHiddenControl(variable, DisplayContext.SystemVariableValueProvider, assignValue);
        }

        /// <summary>
        /// Without a system value provider nothing is added. Otherwise DisplayContext.Project is
        /// dereferenced, so it must be set. When AddSystemVariablesAsHidden is true, the subject
        /// variables are added, with name and project-specific id values filled only if the project
        /// shows them. When it is false, only the ones the project hides are added, with no value.
        /// Randomization and interval variables are added in both cases.
        /// </summary>
        private void AddSystemVariableValues()
        {
            if (DisplayContext.SystemVariableValueProvider == null)
            {
                return;
            }

            if (DisplayContext.AddSystemVariablesAsHidden)
            {
                AddSystemVariableHiddenControl(SystemVariableEnum.ReferenceId);
                AddSystemVariableHiddenControl(SystemVariableEnum.FirstName, DisplayContext.Project.IsSubjectNameShown);
                AddSystemVariableHiddenControl(SystemVariableEnum.MiddleInitial, DisplayContext.Project.IsSubjectNameShown);
                AddSystemVariableHiddenControl(SystemVariableEnum.LastName, DisplayContext.Project.IsSubjectNameShown);
                AddSystemVariableHiddenControl(SystemVariableEnum.ProjectSpecificId, DisplayContext.Project.UseProjectSpecificId);
                AddSystemVariableHiddenControl(SystemVariableEnum.ScreeningDate);
                AddSystemVariableHiddenControl(SystemVariableEnum.EnrollmentDate);
                AddSystemVariableHiddenControl(SystemVariableEnum.SiteName);
            }
            else
            {
                if (!DisplayContext.Project.UseProjectSpecificId)
                {
                    AddSystemVariableHiddenControl(SystemVariableEnum.ProjectSpecificId, false);
                }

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

            if (DisplayContext.IntervalId.HasValue)
            {
                if (DisplayContext.AddEncounterDateAsHidden)
                {
                    AddSystemVariableHiddenControl(SystemVariableEnum.EncounterDate);
                }

                AddSystemVariableHiddenControl(SystemVariableEnum.IntervalName);
            }
        }

        /// <summary>
        /// A posted value replaces the provider's whole set. Null (field not posted, as on a first
        /// request) leaves the provider untouched, and an empty string clears it. For example,
        /// "12,,15" clears the set and adds 12 and 15, skipping the empty piece. The field is then
        /// rewritten from the provider's resulting ids.
        /// </summary>
        private void AddValuesFromRequest(HtmlInputControl control, bool isVariableGroup)
        {
            // See if user is removing all NotCollecteds
            if (!_useNotCollectedFromRequest)
            {
                return;
            }

            string value = Page.Request.Params[control.UniqueID];
            if (value == null)
            {
                return;
            }

            // Remove any current NotCollecteds since form field keeps track of everything
            if (isVariableGroup)
            {
                foreach (int id in ItemProvider.GetNotCollectedVariableGroupIds())
                {
                    ItemProvider.RemoveNotCollectedVariableGroup(id);
                }                
            }
            else
            {
                foreach (int id in ItemProvider.GetNotCollectedVariableIds())
                {
                    ItemProvider.RemoveNotCollectedVariable(id);
                }
            }

            // Finally, put in correct value from request
            if (!string.IsNullOrEmpty(value))
            {
                string[] ids = value.Split(',');
                foreach (string s in ids)
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }

                    int id = TypeConvert.ChangeType<int>(s);
                    if (isVariableGroup)
                    {
                        ItemProvider.AddNotCollectedVariableGroup(id);
                    }
                    else
                    {
                        ItemProvider.AddNotCollectedVariable(id);
                    }
                }
            }

            if (isVariableGroup)
            {
                control.Value = StringUtils.GetDelimitedString(ItemProvider.GetNotCollectedVariableGroupIds(), ",");
            }
            else
            {
                control.Value = StringUtils.GetDelimitedString(ItemProvider.GetNotCollectedVariableIds(), ",");
            }
        }

        /// <summary>
        /// Creates a hidden input named and identified as "vid" plus the id (variable 42 gives
        /// "vid42"), with id attributes for client script. With assignValue, the server value is
        /// compared to any posted value after trimming both. Only a differing posted value is
        /// written back to the value provider, so server "5" against posted " 5 " counts as
        /// unchanged.
        /// </summary>
        private void AddVariableHiddenControl(IVariable variable, IVariablePanelValueProvider valueProvider, bool assignValue)
        {
            var control = new HtmlInputHidden();
            int variableId = variable.VariableId;
            control.ID = "vid" + variableId;
            control.Name = "vid" + variableId;
            control.Attributes["variableId"] = variableId.ToString(CultureInfo.InvariantCulture);
            control.Attributes["VariableGroupId"] = variable.VariableGroupId.ToString(CultureInfo.InvariantCulture);
            control.Attributes["class"] = "VariablePanel";
            Controls.Add(control);
            if (assignValue)
            {
                control.Value = valueProvider.GetVariableValue(variableId, variable.VariableType);

                // See if user changed the server value; if so, pass it back to
                // the client through the valueProvider.
                string httpValue = Page.Request.Params[control.UniqueID];
                if (httpValue != null)
                {
                    httpValue = httpValue.Trim();
                    string serverValue = control.Value == null ? null : control.Value.Trim();
                    if (serverValue != httpValue)
                    {
                        valueProvider.SetVariableValue(variableId, httpValue);
                        control.Value = httpValue;
                    }
                }
            }
            // Mirrors the final value, which is the posted one when it differed from the server
            // value.
            control.Attributes["variableValue"] = control.Value;
        }

        /// <summary>
        /// An empty id set shows all groups. Page breaks advance the page number except on the
        /// first group that passes the filter. For groups A (break), B, C (break) and D, A and B
        /// fall on page 1 and C and D on page 2, so PageNumber 2 displays only C and D. Only that
        /// first filtered group is built with hasHeading true, even when it lies on another page.
        /// </summary>
        private IList<IVariableGroupExt> CreateVariableGroupPanels(IList<IVariableGroupExt> allVariableGroups)
        {
            IList<IVariableGroupExt> displayedVariableGroups = new List<IVariableGroupExt>();
            int pageNumber = 1;
            bool hasHeading = true;
            foreach (IVariableGroupExt variableGroup in allVariableGroups)
            {
                // See if the user wants to show specific variable groups
                if (DisplayContext.SubjectDataEntryVariableGroupIds.Count > 0 && !DisplayContext.SubjectDataEntryVariableGroupIds.Contains(variableGroup.VariableGroupId))
                {
                    continue;
                }
                // See if this is a page break. If so, increment the page number, but ignore
                // the first page break.
                if (variableGroup.HasPageBreakBefore && !hasHeading)
                {
                    pageNumber++;
                }

                // If page is not specified or this is the correct page, create and add the panel
                if (!PageNumber.HasValue || PageNumber.Value == pageNumber)
                {
                    displayedVariableGroups.Add(variableGroup);
                    var panel = new VariableGroupPanel(hasHeading, DisplayContext, variableGroup, ReadOnly);
                    panel.DataBind();
                    Controls.Add(panel);
                }
                hasHeading = false;
            }
            return displayedVariableGroups;
        }

        /// <summary>
        /// Gathers every VariableTableRow, every HtmlInputHidden (including the "vid" inputs) and
        /// the WebControl of each AnswerControl. The two NotCollected fields are dropped, and the
        /// client ids are joined with commas.
        /// </summary>
        private string GetVariableControlIds()
        {
            _variableControls.AddRange(ControlUtils.FindAllControls<VariableTableRow>(this));
            _variableControls.AddRange(ControlUtils.FindAllControls<HtmlInputHidden>(this));
            _variableControls.AddRange(ControlUtils.FindAllControls<AnswerControl>(this).Select(c => c.WebControl));
            _variableControls.Remove(_notCollectedVariableGroupIds);
            _variableControls.Remove(_notCollectedVariableIds);
            return ArrayUtils.Join(_variableControls.Select(c => c.ClientID).ToList(), ",");
        }
    }
}
