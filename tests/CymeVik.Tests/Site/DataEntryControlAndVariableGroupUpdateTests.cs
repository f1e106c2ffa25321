/*
 * Tests web controls and business objects of the data-entry and variable-group pages outside a
 * running site. Set writes private fields or properties through reflection, and protected page
 * events are raised the same way. WebHost.Request is called before any control that uses the
 * session or page is built. Cached objects and user preferences are placed in the current session
 * before the event under test runs. The remaining tests check encounter holders, variable edits,
 * variable deletion, requiredness flags and pick-list rendering.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Tests.WebUI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using Xunit;
using DataEntryControl = CymeVik.Web.Services.Areas.app.WebForms.SubjectHome.Controls.DataEntry;
using DataEntryPanel = CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel;
using VariableGroupUpdatePage = CymeVik.Web.Services.Areas.app.WebForms.VariableGroups.Update;

namespace CymeVik.Tests.Site
{
    public class DataEntryControlAndVariableGroupUpdateTests
    {
        /// <summary>
        /// Walks up from the runtime type to the first class that declares a non-public instance
        /// field or property of that name, and prefers the field. If no class declares it, the type
        /// becomes null and the next lookup throws.
        /// </summary>
        private static void Set(object target, string name, object value)
        {
            var type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null && type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic) == null)
                type = type.BaseType;
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null)
                field.SetValue(target, value);
            else
                type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void DataEntryRefusesANewEncounterOfAnIntervalTheSubjectMayNotCreate()
        {
            WebHost.Request();
            // Page is set so the control has a page to add its validator to.
            var control = new DataEntryControl { Page = new System.Web.UI.Page() };
            Set(control, "DataEntryPanel", new DataEntryPanel());
            Set(control, "IsEncounter", true);
            var holder = new EncounterHolder(7, new EncounterDataSet(), new VariableDataEntryDataSet()) { IntervalName = "Week 1" };
            // Only the interval name is set on the holder before it is cached under
            // "EncounterHolder".
            control.DataCache.AddCachedObject("EncounterHolder", holder);

            // Validation fails and adds exactly one validator, whose message is the resource key
            // itself.
            Assert.False(control.OnValidate());
            Assert.Equal("ErrorMessage_IntervalIsNotCreatable", ((IValidator)Assert.Single(control.Page.Validators)).ErrorMessage);
        }

        [Fact]
        public void ANewEncounterHolderHasNoEncounterIdAndCannotUpgrade()
        {
            var holder = new EncounterHolder(7, new EncounterDataSet(), new VariableDataEntryDataSet());

            Assert.Null(holder.EncounterId);
            Assert.False(holder.CanUpgrade);
        }

        [Theory]
        [InlineData(VariableGroupCategory.Subject, "Attributes")]
        [InlineData(VariableGroupCategory.ProjectSubject, "CopyVariables")]
        public void UpdateOpensTheCopyVariablesTabOnlyForGroupsThatAreNotUniversal(VariableGroupCategory category, string openedTab)
        {
            WebHost.Request();
            // The page's base class is an MVC ViewPage, which this assembly does not reference: it is reached by reflection.
            var page = (Control)Activator.CreateInstance(typeof(VariableGroupUpdatePage));
            // The page's child controls are assigned by name because the page is not built from
            // markup here.
            Set(page, "Attributes", new VariableGroups_Controls_Attributes { ID = "Attributes" });
            Set(page, "CopyVariables", new CymeVik.Web.App.Variables.Controls.CopyVariables { ID = "CopyVariables" });
            Set(page, "ActivatableControlPanel", new ActivatableControlPanel { ActivatedPanelPreferenceId = "VariableGroupUpdate" });
            var session = ContextManager.Current.SessionManager;
            // The value of the page's static DataLoader field is the key under which the group is
            // cached. The group's category is the theory's parameter.
            session.DataCache.AddCachedObject(typeof(VariableGroupUpdatePage).GetField("DataLoader").GetValue(null), new VariableGroup(1, 1, null, false, false, category));
            session.UserPreference = new UserPreference(new UserPreferences(1, 1, new Dictionary<string, UserPreferenceValue>()));
            // The saved preference asks for the copy-variables tab. A Subject group must override
            // it with Attributes, while a ProjectSubject group keeps it.
            session.UserPreference.SetValue("VariableGroupUpdate", "CopyVariables");

            // OnDataBinding is protected, so it is invoked through reflection on Control.
            typeof(Control).GetMethod("OnDataBinding", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { EventArgs.Empty });

            Assert.Equal(openedTab, session.UserPreference.GetValue("VariableGroupUpdate", ""));
        }

        /// <summary>
        /// Subclasses the page only to reach its protected GetCode.
        /// </summary>
        private class VariablePanelTestPage : Tests_VariablePanelTest
        {
            internal string Code => GetCode();
        }

        [Fact]
        public void VariablePanelTestBuildsTheScriptOfAHundredGroupsOfPickListAndNumericVariables()
        {
            string code = new VariablePanelTestPage().Code;

            Assert.Contains("'VG99'", code);
            Assert.Contains("Three", code);
        }

        [Fact]
        public void QuickEditTurningATextVariableIntoADateStoresItsDefaultInTheNeutralFormat()
        {
            // The variable starts as Text, so the quick edit below is a change of type.
            Variable variable = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval).CreateNewVariable();
            variable.VariableType = VariableType.Text;
            variable.DisplayOrder = 1;
            // ToShortDateString follows the current culture, so the default arrives in a local
            // format.
            var edited = new SLCVariable(variable) { VariableType = SLCVariableType.Date, DefaultValue = new DateTime(2020, 12, 31).ToShortDateString() };

            edited.CopyTo(variable);

            // The stored default is in yyyyMMdd form whatever the culture.
            Assert.Equal("20201231", variable.DefaultValue);
        }

        [Fact]
        public void DeletingARevisedVariableDropsItsOwnFormulaReferencesOnly()
        {
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval);
            Variable other = group.CreateNewVariable();
            Variable revised = group.CreateNewVariable();
            // A later revision keeps the id of the first revision, here the other variable's identity.
            revised.VariableId = (int)other.VariableIdentity;
            // Both variables get an alias row for WEIGHT, and the rows are accepted so the
            // deletion shows as a change of row state.
            DataTable aliases = group.VariableDataSet.Tables["VariableExpressionAlias"];
            foreach (Variable owner in new[] { other, revised })
            {
                DataRow row = aliases.NewRow();
                row["VariableIdentity"] = (int)owner.VariableIdentity;
                row["VariableAlias"] = "WEIGHT";
                aliases.Rows.Add(row);
            }
            aliases.AcceptChanges();

            // Only the alias row with the revised variable's own VariableIdentity may go. The
            // other variable's row must stay, even though the revised VariableId equals that
            // identity.
            group.DeleteVariable(revised.VariableIdentity);

            // CurrentRows leaves out rows marked as deleted.
            Assert.Equal(new[] { (int)other.VariableIdentity }, aliases.Select("", "", DataViewRowState.CurrentRows).Select(r => (int)r["VariableIdentity"]));
        }

        [Fact]
        public void ARequiredVariableAddedInTheSameSaveKeepsTheFlagsOfTheOtherVariables()
        {
            // These flags were already gathered earlier in the same save.
            var earlier = VariableGroupRequirednessChanges.RequiredToNotRequired | VariableGroupRequirednessChanges.DeleteRequired;

            var result = VariableGroup.CalculateRequirednessChange(earlier, DataRecordChange.Insert, "WEIGHT", true, true, false, false, VariableGroupCategory.Interval);

            // Inserting a required variable adds InsertRequired and keeps both earlier flags.
            Assert.Equal(earlier | VariableGroupRequirednessChanges.InsertRequired, result);
        }

        // A user with no stored preferences; nothing is written.
        private class NoUserPreferences : IUserPreferenceServices
        {
            /// <summary>
            /// Reads return null or empty collections, and every write throws
            /// NotSupportedException, so a test fails if anything tries to save.
            /// </summary>
            public UserPreferenceValue Get(int customerId, int userId, string component, string name) => null;
            public IList<UserPreferenceValue> Get(int customerId, int userId, string[] components) => new List<UserPreferenceValue>();
            public IDictionary<string, UserPreferenceValue> GetDictionary(int customerId, int userId, string name) => new Dictionary<string, UserPreferenceValue>();
            public IList<UserPreferenceValue> GetList(int customerId, int userId, string component, string name) => new List<UserPreferenceValue>();
            public CymeVik.Business.Subjects.SubjectSearchParameters GetSubjectFilter(int? projectId) => null;
            public void Save(IEnumerable<UserPreferenceValue> userPreferences) => throw new NotSupportedException();
            public void SetSubjectFilter(CymeVik.Business.Subjects.SubjectSearchParameters parameters) => throw new NotSupportedException();
            public void Update(int customerId, int userId, string component, string name, string value) => throw new NotSupportedException();
            public void Update(ICollection<UserPreferenceValue> userPreferences) => throw new NotSupportedException();
        }

        [Fact]
        public void PickListsRenderWithoutAnEntity()
        {
            WebHost.Request();
            // Registers the stub in the service factory so the pick lists read no stored
            // preferences.
            CymeVik.Business.Services.Locator.ServiceFactory.Instance.AddInstanceForTesting<IUserPreferenceServices>(new NoUserPreferences());
            ContextManager.Current.SessionManager.UserPreference = new UserPreference(new UserPreferences(1, 1, new Dictionary<string, UserPreferenceValue>()));
            var variables = new Variables_Controls_PickLists();
            var calculatedVariables = new CalculatedVariables_Controls_PickLists();
            // GetData returns null, which is the case with no entity.
            variables.GetData += () => null;
            calculatedVariables.GetData += () => null;
            foreach (Control control in new Control[] { variables, calculatedVariables })
            {
                // Each control gets an empty list view before OnPreRender runs through reflection.
                // The test passes when neither control throws.
                Set(control, "ListView", new CymeVik.Web.UI.App_Code.IPickListElementListView());

                typeof(Control).GetMethod("OnPreRender", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            }
        }
    }
}
