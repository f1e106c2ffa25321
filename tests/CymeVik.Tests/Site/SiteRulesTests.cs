/*
 * Provides the Markup helper and tests the Save and Validate rules of several user controls, plus
 * one MVC model. Markup.Parse stands in for parsing the .ascx markup. Field and Select then fill
 * the control's inputs, a GetData handler supplies the business object, and Save or Validate is
 * called. Save tests check what reached the object, and Validate tests check the result and the
 * validators left on the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Batch;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Tests.WebUI;
using CymeVik.Web.App._mvc.Models.EmailTemplates;
using Xunit;

namespace CymeVik.Tests.Site
{
    // What the parsed .ascx markup does for a user control: every designer field gets its control, and the
    // control sits on a page.
    internal static class Markup
    {
        /// <summary>
        /// Calls WebHost.Request first. Only non-abstract Control fields declared on T itself are
        /// filled, each with a new instance from its parameterless constructor, replacing any
        /// existing value.
        /// </summary>
        internal static T Parse<T>(T control) where T : UserControl
        {
            WebHost.Request();
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (typeof(Control).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                {
                    field.SetValue(control, Activator.CreateInstance(field.FieldType));
                }
            }
            // A fresh page each time, so the Validators count that the Validate tests read starts
            // empty.
            control.Page = new System.Web.UI.Page();
            return control;
        }

        internal static TControl Field<TControl>(this Control control, string name) where TControl : Control
        {
            // Reads a non-public instance field; the cast throws if the field holds another
            // control type.
            return (TControl)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        internal static void Select(this Control control, string name, string value)
        {
            var list = control.Field<ListControl>(name);
            // SelectedValue must match an existing item, so the value is added as an item before
            // it is selected.
            list.Items.Add(value);
            list.SelectedValue = value;
        }
    }

    public class ProjectsTests
    {
        [Fact]
        public void FeaturesSaveStoresSignaturesOnlyWithVersioningAndSubjectTextsOnlyForSubjectAccessibleProjects()
        {
            var control = Markup.Parse(new Projects_Controls_Features());
            var project = new Project(1, 1);
            control.GetData += () => project;
            control.Field<CheckBox>("UseElectronicSignatures").Checked = true;
            control.Field<TextBox>("NameForSubjectDataEntry").Text = "My diary";

            // The project is left as constructed, and both inputs are expected to be discarded
            // rather than stored.
            control.Save();

            Assert.False(project.UseElectronicSignatures);
            Assert.Null(project.NameForSubjectDataEntry);
        }
    }

    public class SubjectHomeTests
    {
        [Fact]
        public void ChangePasswordSaveStoresTheHashOfTheNewPassword()
        {
            var control = Markup.Parse(new SubjectHome_Controls_ChangePassword());
            var user = new CymeVik.Business.UserNS.User(1, 1, UserType.Subject);
            control.GetData += () => user;
            control.Field<TextBox>("NewPassword").Text = "N3w-passw0rd";

            control.Save();

            // The stored value must differ from the plain text yet still verify through
            // PasswordHash.
            Assert.NotEqual("N3w-passw0rd", user.Password);
            Assert.True(PasswordHash.DoesPasswordMatch("N3w-passw0rd", user.Password));
        }
    }

    public class VariableGroupsTests
    {
        [Fact]
        public void AttributesValidateRejectsMarkupInTheName()
        {
            var control = Markup.Parse(new VariableGroups_Controls_Attributes());
            control.Field<TextBox>("NameText").Text = "<script>alert(1)</script>";

            Assert.False(control.Validate());
            // Rejecting the name is expected to leave exactly one validator on the page.
            Assert.Single(control.Page.Validators);
        }
    }

    public class MedicationsTests
    {
        [Fact]
        public void AttributesSaveCopiesTheInputsIntoTheMedication()
        {
            var control = Markup.Parse(new Medications_Controls_Attributes());
            var medication = new CymeVik.Business.MedicationsNS.Medication(1, 1);
            control.GetData += () => medication;
            control.Field<TextBox>("TradeName").Text = "Tylenol";
            control.Field<TextBox>("Code").Text = "TYL";
            control.Select("UnitOfMeasure", "ml");

            control.Save();

            Assert.Equal("Tylenol", medication.TradeName);
            // The Code input is stored as DataExportName.
            Assert.Equal("TYL", medication.DataExportName);
            Assert.Equal("ml", medication.UnitOfMeasure);
        }
    }

    public class DataViewsTests
    {
        [Fact]
        public void AttributesSaveCopiesTheInputsAndTheChosenDataSetIntoTheDataView()
        {
            var control = Markup.Parse(new DataViews_Controls_Attributes());
            var dataView = new CymeVik.Business.Workspaces.DataViewDefinition(3);
            control.GetData += () => dataView;
            control.Field<TextBox>("Name").Text = "Weekly doses";
            control.Field<TextBox>("Code").Text = " WD ";
            control.Select("DataSetDrop", "12");

            control.Save();

            Assert.Equal("Weekly doses", dataView.DataViewDefinitionName);
            // The surrounding spaces of the code are trimmed, and the selected "12" becomes the
            // integer DataSetId.
            Assert.Equal("WD", dataView.Code);
            Assert.Equal(12, dataView.DataSetId);
        }
    }

    public class AccountTests
    {
        [Fact]
        public void AttributesValidateRefusesEncounterNotificationsWithoutAnEmailAddress()
        {
            var control = Markup.Parse(new Account_Controls_Attributes());
            control.Field<TextBox>("UserName").Text = "jdoe";
            // Notifications are requested while no email address is entered.
            control.Field<CheckBox>("ReceiveEncounterDueNotifications").Checked = true;

            Assert.False(control.Validate());
            Assert.Single(control.Page.Validators);
        }
    }

    public class MvcModelTests
    {
        [Fact]
        public void EmailTemplateModelRejectsATagTheTemplateTypeDoesNotAllow()
        {
            WebHost.Request();
            var model = new UpdateModel { Type = EmailTemplateType.ForgotUsername, Name = "n", From = "a@b.c", Subject = "Hello %FirstName%", Body = "%Username%" };
            var results = new List<ValidationResult>();

            // Validates all properties; exactly one error is expected, naming an invalid tag for
            // the ForgotUsername template type.
            Assert.False(Validator.TryValidateObject(model, new ValidationContext(model), results, true));
            Assert.Contains("EmailTemplateHasInvalidTag", Assert.Single(results).ErrorMessage);
        }
    }
}
