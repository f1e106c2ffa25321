/*
 * Builds the data-entry form for a set of variable groups and writes posted values back into the
 * providers. It only creates children during data binding. It first adds hidden inputs for the
 * not-collected group and variable id lists. It then adds one VariableGroupPanel per group on the
 * selected page, followed by hidden inputs holding system and external variable values.
 * DisplayContext supplies the providers, filters and flags, and ReadOnly must also be set before
 * DataBind. Pre-render registers the project's custom CSS, the project script and the helper's
 * script includes. Rendering registers an inline startup script that receives the client ids of
 * the variable controls, or hides the panel when no group is displayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;
using System.Web.UI.HtmlControls;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;

namespace App_Code.Controls.DataEntryPanelCore
{
    /// <summary>
    /// CompositeDataBoundControl calls CreateChildControls(dataSource, dataBinding) both on
    /// DataBind and when rebuilding from view state; this panel builds its children only in the
    /// data-binding call.
    /// </summary>
    public class DataEntryPanel : CompositeDataBoundControl
    {
        /// <summary>
        /// Id of the hidden input for not-collected group ids. It and the next input are excluded
        /// from the client id list built in GetVariableControlIds.
        /// </summary>
        private const string NotCollectedVariableGroupIdsControlId = "NotCollectedVariableGroupIds";
        private const string NotCollectedVariableIdsControlId = "NotCollectedVariableIds";

        /// <summary>
        /// Groups actually shown on the current page; null until the panel has been data-bound on
        /// this request, which RenderControl checks.
        /// </summary>
        private IList<IVariableGroupExt> _displayedVariableGroups;
        /// <summary>
        /// Filled only by GetVariableControlIds during RenderControl, so it stays empty before
        /// rendering.
        /// </summary>
        private readonly List<Control> _variableControls = new List<Control>();

        private HtmlInputHidden _notCollectedVariableGroupIds;
        private HtmlInputHidden _notCollectedVariableIds;
        private VariablePanelScriptHelper _variablePanelScriptHelper;

        public DataEntryPanelDisplayContext DisplayContext { get; private set; }
        public IList<IVariableGroupExt> DisplayedVariableGroups
        {
            get
            {
                return _displayedVariableGroups;
            }
        }

        /// <summary>
        /// Computed again on each read by asking every VariableGroupPanel found under this control
        /// for IsValid; returns a new list, empty when all panels are valid or none exist.
        /// </summary>
        public IList<IVariableGroupExt> InvalidVariableGroups
        {
            get
            {
                IList<IVariableGroupExt> result = new List<IVariableGroupExt>();
                var variableGroupPanels = ControlUtils.FindAllControls<VariableGroupPanel>(this);
                foreach (var variableGroupPanel in variableGroupPanels)
                {
                    if (!variableGroupPanel.IsValid)
                    {
                        result.Add(variableGroupPanel.VariableGroup);
                    }
                }
                return result;
            }
        }

        public List<Control> VariableControls
        {
            get
            {
                return _variableControls;
            }
        }

        /// <summary>
        /// Turns server-side and client-script validation on or off together for every
        /// BaseValidator that ControlUtils finds under this panel.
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
        /// Kept in ViewState so the chosen page survives postbacks; null means groups from every
        /// page are shown (see CreateVariableGroupPanels).
        /// </summary>
        public int? PageNumber
        {
            get
            {

                return (int?)ViewState["PageNumber"];
            }
            set
            {
                ViewState["PageNumber"] = value;
            }
        }

        /// <summary>
        /// Not stored in view state; it is passed to each VariableGroupPanel and to the script
        /// helper, so it must be set before DataBind on every request.
        /// </summary>
        public bool ReadOnly
        {
            get;
            set;
        }

        private IVariablePanelItemProvider ItemProvider
        {
            get
            {
                return DisplayContext.ItemProvider;
            }
        }


        public DataEntryPanel()
        {
            DisplayContext = new DataEntryPanelDisplayContext();
        }

        /// <summary>
        /// Sends the ids of the currently displayed groups to the provider, so statuses follow the
        /// groups of the current page; DisplayedVariableGroups is only set once the panel has been
        /// data-bound.
        /// </summary>
        public void CalculateVariableGroupStatuses()
        {
            HashSet<int> visibleVariableGroupIds = DisplayedVariableGroups.ToHashSet(vg => vg.VariableGroupId);

            DisplayContext.ItemProvider.CalculateVariableGroupDataEntryStatus(visibleVariableGroupIds);
        }

        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            // On a postback rebuilt from view state, no children are created; the panel has
            // content only after DataBind on the current request.
            if (!dataBinding)
                return 0;

            // Posted not-collected lists are applied to the provider here, before the group panels
            // are built and bound below.
            AddNotCollectedVariableIds();

            // The not-collected inputs added above sit outside this wrapper div. Custom CSS is
            // later inserted at index 0, ahead of both.
            Controls.Add(new LiteralControl("<div class='DataEntryPanel'>"));
            IList<IVariableGroupExt> variableGroups = ItemProvider.GetVariableGroups();
            _displayedVariableGroups = CreateVariableGroupPanels(variableGroups);
            _variablePanelScriptHelper = new VariablePanelScriptHelper(ItemProvider, variableGroups, _displayedVariableGroups, DisplayContext.IntervalId, ReadOnly, DisplayContext.Preview);
            // System variable inputs are added first inside AddHiddenVariableValues, then the
            // helper's external variables.
            AddHiddenVariableValues(_variablePanelScriptHelper.GetExternalVariables());
            Controls.Add(new LiteralControl("</div>"));
            // Returns the count of all groups from the provider, not only the ones shown on this
            // page.
            return variableGroups.Count;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // A null helper means CreateChildControls did not bind on this request, so there is
            // nothing to register.
            if (_variablePanelScriptHelper == null)
            {
                return;
            }
            //handle custom script/styles
            if (ContextManager.Current.CurrentProjectId != null)
            {
                // The cast is covered by the null check above; the project's custom CSS and script
                // come from ProjectCache.
                var project = ProjectCache.GetValue((int)ContextManager.Current.CurrentProjectId);
                if (!string.IsNullOrEmpty(project.DataEntryCss))
                {
                    string customCss = string.Format("<style>{0}</style>", project.DataEntryCss);
                    // Inserted at index 0 so the style block renders before the wrapper div.
                    Controls.AddAt(0, new LiteralControl(customCss));
                }
                if (!string.IsNullOrEmpty(project.DataEntryScript))
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "ProjectGlobalCode", project.DataEntryScript, true);
                }
            }
            var includes = _variablePanelScriptHelper.GetUrlIncludes(DisplayContext.Preview);
            // Keys are numbered from 1 ("SCH.Script1", "SCH.Script2", ...) so each include gets a
            // distinct key. A repeated type and key would make ScriptManager skip the later
            // include.
            int i = 1;
            foreach (var include in includes)
            {
                ScriptManager.RegisterClientScriptInclude(this, GetType(), "SCH.Script" + (i++), include);
            }
        }

        /// <summary>
        /// The startup script is registered at render time, after the full control tree exists, so
        /// GetVariableControlIds can collect every rendered variable control.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (_displayedVariableGroups != null && _displayedVariableGroups.Count > 0)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "DEP", _variablePanelScriptHelper.GetInlineScript(GetVariableControlIds()), true);
            }
            else
            {
                // Hiding the panel before base.RenderControl means nothing of it is written when
                // no group is displayed.
                Visible = false;
            }
            base.RenderControl(writer);
        }

        private void AddHiddenVariableValues(IList<IVariableExt> variables)
        {
            AddSystemVariableValues();
            foreach (var variable in variables)
            {
                var variableId = variable.VariableId;
                // System variables are skipped here because AddSystemVariableValues already
                // created their "vid" inputs; adding them again would duplicate those ids.
                if (!SystemVariableEnum.IsSystemVariable(variableId))
                {
                    AddVariableHiddenControl(variable, ItemProvider, true);
                }
            }
        }

        private void AddSystemVariableValues()
        {
            // Without a system value provider, no system variable inputs are added at all.
            if (DisplayContext.SystemVariableValueProvider == null)
            {
                return;
            }
            //Subject system variables
            if (DisplayContext.AddSystemVariablesAsHidden)
            {
                AddSystemVariableHiddenControl(SystemVariableEnum.ReferenceId);
                AddSystemVariableHiddenControl(SystemVariableEnum.ProjectSpecificId, DisplayContext.Project.UseProjectSpecificId);
                AddSystemVariableHiddenControl(SystemVariableEnum.SiteName);
                AddSystemVariableHiddenControl(SystemVariableEnum.FirstName, DisplayContext.Project.IsSubjectNameShown);
                AddSystemVariableHiddenControl(SystemVariableEnum.MiddleInitial, DisplayContext.Project.IsSubjectNameShown);
                AddSystemVariableHiddenControl(SystemVariableEnum.LastName, DisplayContext.Project.IsSubjectNameShown);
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

            // Treatment code, screening date and enrollment date are added in every case that has
            // a system value provider.
            AddSystemVariableHiddenControl(SystemVariableEnum.TreatmentCode);
            AddSystemVariableHiddenControl(SystemVariableEnum.ScreeningDate);
            AddSystemVariableHiddenControl(SystemVariableEnum.EnrollmentDate);

            //Encounter system variables
            if (DisplayContext.IntervalId != null)
            {
                if (DisplayContext.AddEncounterDateAsHidden)
                {
                    AddSystemVariableHiddenControl(SystemVariableEnum.EncounterDate);
                }
                AddSystemVariableHiddenControl(SystemVariableEnum.IntervalName);
            }
        }

        private void AddSystemVariableHiddenControl(SystemVariableEnum systemVariable)
        {
            AddSystemVariableHiddenControl(systemVariable, true);
        }

        private void AddSystemVariableHiddenControl(SystemVariableEnum systemVariable, bool assignValue)
        {
            // Looks up the variable definition by the enum's integer value so its id, group and
            // type can be used like any other variable.
            var variable = SystemVariableManager.GetVariable(systemVariable.IntValue);
            AddVariableHiddenControl(variable, DisplayContext.SystemVariableValueProvider, assignValue);
        }

        /// <summary>
        /// Creates a hidden input for one variable and syncs it with the posted form. For example,
        /// variable 42 gets ID and name "vid42". The input starts with the provider's value. A
        /// posted, trimmed value that differs from it is written back through SetVariableValue and
        /// becomes the input's value.
        /// </summary>
        private void AddVariableHiddenControl(IVariable variable, IVariablePanelValueProvider valueProvider, bool assignValue)
        {
            HtmlInputHidden hiddenControl = new HtmlInputHidden();
            var variableId = variable.VariableId;
            hiddenControl.ID = "vid" + variableId;
            hiddenControl.Name = "vid" + variableId;
            hiddenControl.Attributes["variableId"] = variableId.ToString();
            hiddenControl.Attributes["VariableGroupId"] = variable.VariableGroupId.ToString();
            hiddenControl.Attributes["class"] = "VariablePanel";
            Controls.Add(hiddenControl);
            if (assignValue)
            {
                hiddenControl.Value = valueProvider.GetVariableValue(variableId, variable.VariableType);
                // The posted value is looked up by UniqueID, which includes the prefixes of any
                // naming containers above this panel.
                string value = Page.Request.Params[hiddenControl.UniqueID];
                if (value != null)
                {
                    value = value.Trim();
                    if (hiddenControl.Value != value)
                    {
                        valueProvider.SetVariableValue(variableId, value);
                        hiddenControl.Value = value;
                    }
                }
            }
            // Mirrors the final value into an attribute; when assignValue is false, the input has
            // no value, and any posted value is ignored.
            hiddenControl.Attributes["variableValue"] = hiddenControl.Value;
        }

        private void AddNotCollectedVariableIds()
        {
            _notCollectedVariableGroupIds = new HtmlInputHidden();
            _notCollectedVariableGroupIds.ID = NotCollectedVariableGroupIdsControlId;
            Controls.Add(_notCollectedVariableGroupIds);
            // In preview mode both inputs stay empty, and posted lists are neither read nor
            // applied to the provider.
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

        /// <summary>
        /// The posted list replaces the provider's list; if nothing was posted, both are left as they
        /// are; if an empty string was posted, the list is cleared and the control keeps its old value.
        /// </summary>
        private void AddValuesFromRequest(HtmlInputControl control, bool isVariableGroup)
        {
            string value = Page.Request.Params[control.UniqueID];
            if (value == null)
            {
                return;
            }
            // Before the posted list is added, every id currently in the provider's list is
            // removed one at a time.
            if (isVariableGroup)
            {
                foreach (var vgId in ItemProvider.GetNotCollectedVariableGroupIds())
                {
                    ItemProvider.RemoveNotCollectedVariableGroup(vgId);
                }
            }
            else
            {
                foreach (var variableId in ItemProvider.GetNotCollectedVariableIds())
                {
                    ItemProvider.RemoveNotCollectedVariable(variableId);
                }
            }

            // Empty tokens are skipped, so "3,,7" adds 3 and 7. The control's value is then
            // rebuilt from the provider's resulting list rather than copied from the posted text.
            if (!string.IsNullOrEmpty(value))
            {
                var list = value.Split(",".ToCharArray());
                foreach (var item in list)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        var id = TypeConvert.ChangeType<int>(item);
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
        }        

        /// <summary>
        /// Assigns page numbers while walking the groups, and binds and adds a panel only for
        /// groups on the selected page. Groups excluded by the VariableGroupId filter are skipped
        /// before numbering, so they neither start a page nor count as the first item. For example,
        /// A, B(break), C and D(break) fall on pages 1, 2, 2 and 3, so PageNumber 2 shows B and C.
        /// </summary>
        private IList<IVariableGroupExt> CreateVariableGroupPanels(IList<IVariableGroupExt> allVariableGroups)
        {
            IList<IVariableGroupExt> variableGroups = new List<IVariableGroupExt>();
            int pageNumber = 1;
            bool isFirstItem = true;

            foreach (var variableGroup in allVariableGroups)
            {
                if (DisplayContext.VariableGroupId != null && variableGroup.VariableGroupId != DisplayContext.VariableGroupId.Value)
                {
                    continue;
                }

                // A page break on the first counted group does not start page 2.
                if (variableGroup.HasPageBreakBefore && !isFirstItem)
                {
                    pageNumber++;
                }

                if (!PageNumber.HasValue || PageNumber.Value == pageNumber)
                {
                    variableGroups.Add(variableGroup);
                    var variableGroupPanel = new VariableGroupPanel(DisplayContext, variableGroup, ReadOnly);
                    // Each panel is data-bound before it is added to this control's collection.
                    variableGroupPanel.DataBind();
                    Controls.Add(variableGroupPanel);
                }
                isFirstItem = false;
            }

            return variableGroups;
        }
  
        /// <summary>
        /// Collects variable table rows, every hidden input (including the "vid" inputs) and the
        /// web control of each AnswerControl. It drops the two not-collected inputs and joins the
        /// client ids with commas for the inline script.
        /// </summary>
        private string GetVariableControlIds()
        {
            _variableControls.AddRange(ControlUtils.FindAllControls<VariableTableRow>(this).Cast<Control>());
            _variableControls.AddRange(ControlUtils.FindAllControls<HtmlInputHidden>(this).Cast<Control>());
            _variableControls.AddRange(ControlUtils.FindAllControls<AnswerControl>(this).Select(c => c.WebControl).Cast<Control>());
            _variableControls.Remove(_notCollectedVariableGroupIds);
            _variableControls.Remove(_notCollectedVariableIds);
            return ArrayUtils.Join(_variableControls.Select(c => c.ClientID).ToList(), ",");
        }        
    }
}
