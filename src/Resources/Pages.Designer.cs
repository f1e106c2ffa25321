namespace Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class Pages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Pages() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Pages", typeof(Pages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string account_login_Text {
            get {
                return ResourceManager.GetString("account.login.Text", resourceCulture);
            }
        }
        
        public static string account_logout_Icon {
            get {
                return ResourceManager.GetString("account.logout.Icon", resourceCulture);
            }
        }
        
        public static string account_logout_Text {
            get {
                return ResourceManager.GetString("account.logout.Text", resourceCulture);
            }
        }
        
        public static string account_settings_Description {
            get {
                return ResourceManager.GetString("account.settings.Description", resourceCulture);
            }
        }
        
        public static string account_settings_Icon {
            get {
                return ResourceManager.GetString("account.settings.Icon", resourceCulture);
            }
        }
        
        public static string account_settings_Text {
            get {
                return ResourceManager.GetString("account.settings.Text", resourceCulture);
            }
        }
        
        public static string adverseevents_update_Description {
            get {
                return ResourceManager.GetString("adverseevents.update.Description", resourceCulture);
            }
        }
        
        public static string adverseevents_update_Icon {
            get {
                return ResourceManager.GetString("adverseevents.update.Icon", resourceCulture);
            }
        }
        
        public static string adverseevents_update_Text {
            get {
                return ResourceManager.GetString("adverseevents.update.Text", resourceCulture);
            }
        }
        
        public static string calculatedvariables_update_Description {
            get {
                return ResourceManager.GetString("calculatedvariables.update.Description", resourceCulture);
            }
        }
        
        public static string calculatedvariables_update_Icon {
            get {
                return ResourceManager.GetString("calculatedvariables.update.Icon", resourceCulture);
            }
        }
        
        public static string calculatedvariables_update_Text {
            get {
                return ResourceManager.GetString("calculatedvariables.update.Text", resourceCulture);
            }
        }
        
        public static string charts_update_Description {
            get {
                return ResourceManager.GetString("charts.update.Description", resourceCulture);
            }
        }
        
        public static string charts_update_Icon {
            get {
                return ResourceManager.GetString("charts.update.Icon", resourceCulture);
            }
        }
        
        public static string charts_update_Text {
            get {
                return ResourceManager.GetString("charts.update.Text", resourceCulture);
            }
        }
        
        public static string customers_update_Description {
            get {
                return ResourceManager.GetString("customers.update.Description", resourceCulture);
            }
        }
        
        public static string customers_update_Icon {
            get {
                return ResourceManager.GetString("customers.update.Icon", resourceCulture);
            }
        }
        
        public static string customers_update_Text {
            get {
                return ResourceManager.GetString("customers.update.Text", resourceCulture);
            }
        }
        
        public static string datasets_default_Description {
            get {
                return ResourceManager.GetString("datasets.default.Description", resourceCulture);
            }
        }
        
        public static string datasets_default_Icon {
            get {
                return ResourceManager.GetString("datasets.default.Icon", resourceCulture);
            }
        }
        
        public static string datasets_default_Text {
            get {
                return ResourceManager.GetString("datasets.default.Text", resourceCulture);
            }
        }
        
        public static string datasets_export_Icon {
            get {
                return ResourceManager.GetString("datasets.export.Icon", resourceCulture);
            }
        }
        
        public static string datasets_export_Text {
            get {
                return ResourceManager.GetString("datasets.export.Text", resourceCulture);
            }
        }
        
        public static string datasets_export_Tooltip {
            get {
                return ResourceManager.GetString("datasets.export.Tooltip", resourceCulture);
            }
        }
        
        public static string datasets_update_Description {
            get {
                return ResourceManager.GetString("datasets.update.Description", resourceCulture);
            }
        }
        
        public static string datasets_update_Icon {
            get {
                return ResourceManager.GetString("datasets.update.Icon", resourceCulture);
            }
        }
        
        public static string datasets_update_Text {
            get {
                return ResourceManager.GetString("datasets.update.Text", resourceCulture);
            }
        }
        
        public static string dataviews_update_Description {
            get {
                return ResourceManager.GetString("dataviews.update.Description", resourceCulture);
            }
        }
        
        public static string dataviews_update_Icon {
            get {
                return ResourceManager.GetString("dataviews.update.Icon", resourceCulture);
            }
        }
        
        public static string dataviews_update_Text {
            get {
                return ResourceManager.GetString("dataviews.update.Text", resourceCulture);
            }
        }
        
        public static string descriptivestatistics_default_Description {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Description", resourceCulture);
            }
        }
        
        public static string descriptivestatistics_default_Icon {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Icon", resourceCulture);
            }
        }
        
        public static string descriptivestatistics_default_Text {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Text", resourceCulture);
            }
        }
        
        public static string descriptivestatistics_default_Tooltip {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Tooltip", resourceCulture);
            }
        }
        
        public static string encounters_update_Description {
            get {
                return ResourceManager.GetString("encounters.update.Description", resourceCulture);
            }
        }
        
        public static string encounters_update_Icon {
            get {
                return ResourceManager.GetString("encounters.update.Icon", resourceCulture);
            }
        }
        
        public static string Encounters_Update_New_Icon {
            get {
                return ResourceManager.GetString("Encounters.Update.New.Icon", resourceCulture);
            }
        }
        
        public static string encounters_update_Text {
            get {
                return ResourceManager.GetString("encounters.update.Text", resourceCulture);
            }
        }
        
        public static string errors_defaulterrorpage_Description {
            get {
                return ResourceManager.GetString("errors.defaulterrorpage.Description", resourceCulture);
            }
        }
        
        public static string errors_defaulterrorpage_Icon {
            get {
                return ResourceManager.GetString("errors.defaulterrorpage.Icon", resourceCulture);
            }
        }
        
        public static string errors_defaulterrorpage_Text {
            get {
                return ResourceManager.GetString("errors.defaulterrorpage.Text", resourceCulture);
            }
        }
        
        public static string ExportButton_Text {
            get {
                return ResourceManager.GetString("ExportButton.Text", resourceCulture);
            }
        }
        
        public static string files_update_Description {
            get {
                return ResourceManager.GetString("files.update.Description", resourceCulture);
            }
        }
        
        public static string files_update_Icon {
            get {
                return ResourceManager.GetString("files.update.Icon", resourceCulture);
            }
        }
        
        public static string files_update_Text {
            get {
                return ResourceManager.GetString("files.update.Text", resourceCulture);
            }
        }
        
        public static string filters_update_Description {
            get {
                return ResourceManager.GetString("filters.update.Description", resourceCulture);
            }
        }
        
        public static string filters_update_Icon {
            get {
                return ResourceManager.GetString("filters.update.Icon", resourceCulture);
            }
        }
        
        public static string filters_update_Text {
            get {
                return ResourceManager.GetString("filters.update.Text", resourceCulture);
            }
        }
        
        public static string home_about_Description {
            get {
                return ResourceManager.GetString("home.about.Description", resourceCulture);
            }
        }
        
        public static string home_about_Icon {
            get {
                return ResourceManager.GetString("home.about.Icon", resourceCulture);
            }
        }
        
        public static string home_about_Text {
            get {
                return ResourceManager.GetString("home.about.Text", resourceCulture);
            }
        }
        
        public static string home_default_Description {
            get {
                return ResourceManager.GetString("home.default.Description", resourceCulture);
            }
        }
        
        public static string home_default_Icon {
            get {
                return ResourceManager.GetString("home.default.Icon", resourceCulture);
            }
        }
        
        public static string home_default_Text {
            get {
                return ResourceManager.GetString("home.default.Text", resourceCulture);
            }
        }
        
        public static string home_firsttime_Text {
            get {
                return ResourceManager.GetString("home.firsttime.Text", resourceCulture);
            }
        }
        
        public static string home_firsttime_Tooltip {
            get {
                return ResourceManager.GetString("home.firsttime.Tooltip", resourceCulture);
            }
        }
        
        public static string intervals_update_Description {
            get {
                return ResourceManager.GetString("intervals.update.Description", resourceCulture);
            }
        }
        
        public static string intervals_update_Icon {
            get {
                return ResourceManager.GetString("intervals.update.Icon", resourceCulture);
            }
        }
        
        public static string intervals_update_Text {
            get {
                return ResourceManager.GetString("intervals.update.Text", resourceCulture);
            }
        }
        
        public static string medicationclasses_update_Description {
            get {
                return ResourceManager.GetString("medicationclasses.update.Description", resourceCulture);
            }
        }
        
        public static string medicationclasses_update_Icon {
            get {
                return ResourceManager.GetString("medicationclasses.update.Icon", resourceCulture);
            }
        }
        
        public static string medicationclasses_update_Text {
            get {
                return ResourceManager.GetString("medicationclasses.update.Text", resourceCulture);
            }
        }
        
        public static string medicationGroups_update_Description {
            get {
                return ResourceManager.GetString("medicationGroups.update.Description", resourceCulture);
            }
        }
        
        public static string medicationGroups_update_Icon {
            get {
                return ResourceManager.GetString("medicationGroups.update.Icon", resourceCulture);
            }
        }
        
        public static string medicationGroups_update_Text {
            get {
                return ResourceManager.GetString("medicationGroups.update.Text", resourceCulture);
            }
        }
        
        public static string medications_default_Description {
            get {
                return ResourceManager.GetString("medications.default.Description", resourceCulture);
            }
        }
        
        public static string medications_default_Icon {
            get {
                return ResourceManager.GetString("medications.default.Icon", resourceCulture);
            }
        }
        
        public static string medications_default_Text {
            get {
                return ResourceManager.GetString("medications.default.Text", resourceCulture);
            }
        }
        
        public static string medications_update_Icon {
            get {
                return ResourceManager.GetString("medications.update.Icon", resourceCulture);
            }
        }
        
        public static string medications_update_Text {
            get {
                return ResourceManager.GetString("medications.update.Text", resourceCulture);
            }
        }
        
        public static string miscellaneous_FindUsages_Description {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Description", resourceCulture);
            }
        }
        
        public static string miscellaneous_FindUsages_Icon {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Icon", resourceCulture);
            }
        }
        
        public static string miscellaneous_FindUsages_Text {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Text", resourceCulture);
            }
        }
        
        public static string miscellaneous_FindUsages_Tooltip {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Tooltip", resourceCulture);
            }
        }
        
        public static string outputintervalgroups_update_Description {
            get {
                return ResourceManager.GetString("outputintervalgroups.update.Description", resourceCulture);
            }
        }
        
        public static string outputintervalgroups_update_Icon {
            get {
                return ResourceManager.GetString("outputintervalgroups.update.Icon", resourceCulture);
            }
        }
        
        public static string outputintervalgroups_update_Text {
            get {
                return ResourceManager.GetString("outputintervalgroups.update.Text", resourceCulture);
            }
        }
        
        public static string project_default_Description {
            get {
                return ResourceManager.GetString("project.default.Description", resourceCulture);
            }
        }
        
        public static string projects_default_Icon {
            get {
                return ResourceManager.GetString("projects.default.Icon", resourceCulture);
            }
        }
        
        public static string projects_default_Text {
            get {
                return ResourceManager.GetString("projects.default.Text", resourceCulture);
            }
        }
        
        public static string projects_managedata_Description {
            get {
                return ResourceManager.GetString("projects.managedata.Description", resourceCulture);
            }
        }
        
        public static string projects_managedata_Icon {
            get {
                return ResourceManager.GetString("projects.managedata.Icon", resourceCulture);
            }
        }
        
        public static string projects_managedata_Text {
            get {
                return ResourceManager.GetString("projects.managedata.Text", resourceCulture);
            }
        }
        
        public static string projects_overview_Description {
            get {
                return ResourceManager.GetString("projects.overview.Description", resourceCulture);
            }
        }
        
        public static string projects_overview_Icon {
            get {
                return ResourceManager.GetString("projects.overview.Icon", resourceCulture);
            }
        }
        
        public static string projects_overview_Text {
            get {
                return ResourceManager.GetString("projects.overview.Text", resourceCulture);
            }
        }
        
        public static string projects_selectmedications_Description {
            get {
                return ResourceManager.GetString("projects.selectmedications.Description", resourceCulture);
            }
        }
        
        public static string projects_selectmedications_Icon {
            get {
                return ResourceManager.GetString("projects.selectmedications.Icon", resourceCulture);
            }
        }
        
        public static string projects_selectmedications_Text {
            get {
                return ResourceManager.GetString("projects.selectmedications.Text", resourceCulture);
            }
        }
        
        public static string projects_subjectmaintenance_Description {
            get {
                return ResourceManager.GetString("projects.subjectmaintenance.Description", resourceCulture);
            }
        }
        
        public static string projects_subjectmaintenance_Icon {
            get {
                return ResourceManager.GetString("projects.subjectmaintenance.Icon", resourceCulture);
            }
        }
        
        public static string projects_subjectmaintenance_Text {
            get {
                return ResourceManager.GetString("projects.subjectmaintenance.Text", resourceCulture);
            }
        }
        
        public static string projects_update_Description {
            get {
                return ResourceManager.GetString("projects.update.Description", resourceCulture);
            }
        }
        
        public static string projects_update_Icon {
            get {
                return ResourceManager.GetString("projects.update.Icon", resourceCulture);
            }
        }
        
        public static string projects_update_Text {
            get {
                return ResourceManager.GetString("projects.update.Text", resourceCulture);
            }
        }
        
        public static string projects_updateexpression_Description {
            get {
                return ResourceManager.GetString("projects.updateexpression.Description", resourceCulture);
            }
        }
        
        public static string projects_updateexpression_Icon {
            get {
                return ResourceManager.GetString("projects.updateexpression.Icon", resourceCulture);
            }
        }
        
        public static string projects_updateexpression_Text {
            get {
                return ResourceManager.GetString("projects.updateexpression.Text", resourceCulture);
            }
        }
        
        public static string projects_userroleassignment_Description {
            get {
                return ResourceManager.GetString("projects.userroleassignment.Description", resourceCulture);
            }
        }
        
        public static string projects_userroleassignment_Icon {
            get {
                return ResourceManager.GetString("projects.userroleassignment.Icon", resourceCulture);
            }
        }
        
        public static string projects_userroleassignment_Text {
            get {
                return ResourceManager.GetString("projects.userroleassignment.Text", resourceCulture);
            }
        }
        
        public static string randomizations_configure_Description {
            get {
                return ResourceManager.GetString("randomizations.configure.Description", resourceCulture);
            }
        }
        
        public static string randomizations_configure_Icon {
            get {
                return ResourceManager.GetString("randomizations.configure.Icon", resourceCulture);
            }
        }
        
        public static string randomizations_configure_Text {
            get {
                return ResourceManager.GetString("randomizations.configure.Text", resourceCulture);
            }
        }
        
        public static string recodedvariables_update_Description {
            get {
                return ResourceManager.GetString("recodedvariables.update.Description", resourceCulture);
            }
        }
        
        public static string recodedvariables_update_Icon {
            get {
                return ResourceManager.GetString("recodedvariables.update.Icon", resourceCulture);
            }
        }
        
        public static string recodedvariables_update_New_Icon {
            get {
                return ResourceManager.GetString("recodedvariables.update.New.Icon", resourceCulture);
            }
        }
        
        public static string recodedvariables_update_New_Tooltip {
            get {
                return ResourceManager.GetString("recodedvariables.update.New.Tooltip", resourceCulture);
            }
        }
        
        public static string recodedvariables_update_Text {
            get {
                return ResourceManager.GetString("recodedvariables.update.Text", resourceCulture);
            }
        }
        
        public static string reports_default_Description {
            get {
                return ResourceManager.GetString("reports.default.Description", resourceCulture);
            }
        }
        
        public static string reports_default_Icon {
            get {
                return ResourceManager.GetString("reports.default.Icon", resourceCulture);
            }
        }
        
        public static string reports_default_Text {
            get {
                return ResourceManager.GetString("reports.default.Text", resourceCulture);
            }
        }
        
        public static string sites_update_Description {
            get {
                return ResourceManager.GetString("sites.update.Description", resourceCulture);
            }
        }
        
        public static string sites_update_Icon {
            get {
                return ResourceManager.GetString("sites.update.Icon", resourceCulture);
            }
        }
        
        public static string sites_update_Text {
            get {
                return ResourceManager.GetString("sites.update.Text", resourceCulture);
            }
        }
        
        public static string subjecthome_accountsettings_Icon {
            get {
                return ResourceManager.GetString("subjecthome.accountsettings.Icon", resourceCulture);
            }
        }
        
        public static string subjecthome_accountsettings_Text {
            get {
                return ResourceManager.GetString("subjecthome.accountsettings.Text", resourceCulture);
            }
        }
        
        public static string subjecthome_changepassword_Description {
            get {
                return ResourceManager.GetString("subjecthome.changepassword.Description", resourceCulture);
            }
        }
        
        public static string subjecthome_changepassword_Icon {
            get {
                return ResourceManager.GetString("subjecthome.changepassword.Icon", resourceCulture);
            }
        }
        
        public static string subjecthome_changepassword_Text {
            get {
                return ResourceManager.GetString("subjecthome.changepassword.Text", resourceCulture);
            }
        }
        
        public static string subjecthome_default_Description {
            get {
                return ResourceManager.GetString("subjecthome.default.Description", resourceCulture);
            }
        }
        
        public static string subjecthome_default_Icon {
            get {
                return ResourceManager.GetString("subjecthome.default.Icon", resourceCulture);
            }
        }
        
        public static string subjecthome_default_Text {
            get {
                return ResourceManager.GetString("subjecthome.default.Text", resourceCulture);
            }
        }
        
        public static string subjecthome_selectproject_Description {
            get {
                return ResourceManager.GetString("subjecthome.selectproject.Description", resourceCulture);
            }
        }
        
        public static string subjecthome_selectproject_Icon {
            get {
                return ResourceManager.GetString("subjecthome.selectproject.Icon", resourceCulture);
            }
        }
        
        public static string subjecthome_selectproject_Text {
            get {
                return ResourceManager.GetString("subjecthome.selectproject.Text", resourceCulture);
            }
        }
        
        public static string subjecthome_variablegroupupdate_Icon {
            get {
                return ResourceManager.GetString("subjecthome.variablegroupupdate.Icon", resourceCulture);
            }
        }
        
        public static string subjecthome_variablegroupupdate_Text {
            get {
                return ResourceManager.GetString("subjecthome.variablegroupupdate.Text", resourceCulture);
            }
        }
        
        public static string subjectmedications_update_Description {
            get {
                return ResourceManager.GetString("subjectmedications.update.Description", resourceCulture);
            }
        }
        
        public static string subjectmedications_update_Icon {
            get {
                return ResourceManager.GetString("subjectmedications.update.Icon", resourceCulture);
            }
        }
        
        public static string subjectmedications_update_Text {
            get {
                return ResourceManager.GetString("subjectmedications.update.Text", resourceCulture);
            }
        }
        
        public static string subjectreports_update_Description {
            get {
                return ResourceManager.GetString("subjectreports.update.Description", resourceCulture);
            }
        }
        
        public static string subjectreports_update_Icon {
            get {
                return ResourceManager.GetString("subjectreports.update.Icon", resourceCulture);
            }
        }
        
        public static string subjectreports_update_Text {
            get {
                return ResourceManager.GetString("subjectreports.update.Text", resourceCulture);
            }
        }
        
        public static string subjects_accountsettings_Description {
            get {
                return ResourceManager.GetString("subjects.accountsettings.Description", resourceCulture);
            }
        }
        
        public static string subjects_accountsettings_Icon {
            get {
                return ResourceManager.GetString("subjects.accountsettings.Icon", resourceCulture);
            }
        }
        
        public static string subjects_accountsettings_Text {
            get {
                return ResourceManager.GetString("subjects.accountsettings.Text", resourceCulture);
            }
        }
        
        public static string subjects_default_Text {
            get {
                return ResourceManager.GetString("subjects.default.Text", resourceCulture);
            }
        }
        
        public static string subjects_overview_Description {
            get {
                return ResourceManager.GetString("subjects.overview.Description", resourceCulture);
            }
        }
        
        public static string subjects_overview_Icon {
            get {
                return ResourceManager.GetString("subjects.overview.Icon", resourceCulture);
            }
        }
        
        public static string subjects_overview_Text {
            get {
                return ResourceManager.GetString("subjects.overview.Text", resourceCulture);
            }
        }
        
        public static string subjects_search_Description {
            get {
                return ResourceManager.GetString("subjects.search.Description", resourceCulture);
            }
        }
        
        public static string subjects_search_Icon {
            get {
                return ResourceManager.GetString("subjects.search.Icon", resourceCulture);
            }
        }
        
        public static string subjects_search_Text {
            get {
                return ResourceManager.GetString("subjects.search.Text", resourceCulture);
            }
        }
        
        public static string subjects_update_Icon {
            get {
                return ResourceManager.GetString("subjects.update.Icon", resourceCulture);
            }
        }
        
        public static string subjects_update_Text {
            get {
                return ResourceManager.GetString("subjects.update.Text", resourceCulture);
            }
        }
        
        public static string subjects_UpdateIdentity_Description {
            get {
                return ResourceManager.GetString("subjects.UpdateIdentity.Description", resourceCulture);
            }
        }
        
        public static string subjects_UpdateIdentity_Icon {
            get {
                return ResourceManager.GetString("subjects.UpdateIdentity.Icon", resourceCulture);
            }
        }
        
        public static string subjects_UpdateIdentity_Text {
            get {
                return ResourceManager.GetString("subjects.UpdateIdentity.Text", resourceCulture);
            }
        }
        
        public static string systemadministration_default_Description {
            get {
                return ResourceManager.GetString("systemadministration.default.Description", resourceCulture);
            }
        }
        
        public static string systemadministration_default_Icon {
            get {
                return ResourceManager.GetString("systemadministration.default.Icon", resourceCulture);
            }
        }
        
        public static string systemadministration_default_Text {
            get {
                return ResourceManager.GetString("systemadministration.default.Text", resourceCulture);
            }
        }
        
        public static string systemconfiguration_invalid_Description {
            get {
                return ResourceManager.GetString("systemconfiguration.invalid.Description", resourceCulture);
            }
        }
        
        public static string systemconfiguration_invalid_Icon {
            get {
                return ResourceManager.GetString("systemconfiguration.invalid.Icon", resourceCulture);
            }
        }
        
        public static string systemconfiguration_invalid_Text {
            get {
                return ResourceManager.GetString("systemconfiguration.invalid.Text", resourceCulture);
            }
        }
        
        public static string systemconfiguration_update_Description {
            get {
                return ResourceManager.GetString("systemconfiguration.update.Description", resourceCulture);
            }
        }
        
        public static string systemconfiguration_update_Icon {
            get {
                return ResourceManager.GetString("systemconfiguration.update.Icon", resourceCulture);
            }
        }
        
        public static string systemconfiguration_update_Text {
            get {
                return ResourceManager.GetString("systemconfiguration.update.Text", resourceCulture);
            }
        }
        
        public static string systemconfiguration_wizard_Description {
            get {
                return ResourceManager.GetString("systemconfiguration.wizard.Description", resourceCulture);
            }
        }
        
        public static string systemconfiguration_wizard_Icon {
            get {
                return ResourceManager.GetString("systemconfiguration.wizard.Icon", resourceCulture);
            }
        }
        
        public static string systemconfiguration_wizard_Text {
            get {
                return ResourceManager.GetString("systemconfiguration.wizard.Text", resourceCulture);
            }
        }
        
        public static string systemsetup_default_Description {
            get {
                return ResourceManager.GetString("systemsetup.default.Description", resourceCulture);
            }
        }
        
        public static string systemsetup_default_Icon {
            get {
                return ResourceManager.GetString("systemsetup.default.Icon", resourceCulture);
            }
        }
        
        public static string systemsetup_default_Text {
            get {
                return ResourceManager.GetString("systemsetup.default.Text", resourceCulture);
            }
        }
        
        public static string tables_update_Description {
            get {
                return ResourceManager.GetString("tables.update.Description", resourceCulture);
            }
        }
        
        public static string tables_update_Icon {
            get {
                return ResourceManager.GetString("tables.update.Icon", resourceCulture);
            }
        }
        
        public static string tables_update_Text {
            get {
                return ResourceManager.GetString("tables.update.Text", resourceCulture);
            }
        }
        
        public static string tasks_update_Icon {
            get { 
                return ResourceManager.GetString("tasks.update.Icon", resourceCulture);
            }
        }
        
        public static string tasks_update_Text {
            get {
                return ResourceManager.GetString("tasks.update.Text", resourceCulture);
            }
        }
        
        public static string treatmentgroups_update_Description {
            get {
                return ResourceManager.GetString("treatmentgroups.update.Description", resourceCulture);
            }
        }
        
        public static string treatmentgroups_update_Icon {
            get {
                return ResourceManager.GetString("treatmentgroups.update.Icon", resourceCulture);
            }
        }
        
        public static string treatmentgroups_update_Text {
            get {
                return ResourceManager.GetString("treatmentgroups.update.Text", resourceCulture);
            }
        }
        
        public static string users_list_Decription {
            get {
                return ResourceManager.GetString("users.list.Decription", resourceCulture);
            }
        }
        
        public static string users_list_Icon {
            get {
                return ResourceManager.GetString("users.list.Icon", resourceCulture);
            }
        }
        
        public static string users_list_Text {
            get {
                return ResourceManager.GetString("users.list.Text", resourceCulture);
            }
        }
        
        public static string users_selectworkspaceusers_Description {
            get {
                return ResourceManager.GetString("users.selectworkspaceusers.Description", resourceCulture);
            }
        }
        
        public static string users_selectworkspaceusers_Icon {
            get {
                return ResourceManager.GetString("users.selectworkspaceusers.Icon", resourceCulture);
            }
        }
        
        public static string users_selectworkspaceusers_Text {
            get {
                return ResourceManager.GetString("users.selectworkspaceusers.Text", resourceCulture);
            }
        }
        
        public static string variablegroups_import_Description {
            get {
                return ResourceManager.GetString("variablegroups.import.Description", resourceCulture);
            }
        }
        
        public static string variablegroups_import_Icon {
            get {
                return ResourceManager.GetString("variablegroups.import.Icon", resourceCulture);
            }
        }
        
        public static string variablegroups_import_Text {
            get {
                return ResourceManager.GetString("variablegroups.import.Text", resourceCulture);
            }
        }
        
        public static string variablegroups_sign_Description {
            get {
                return ResourceManager.GetString("variablegroups.sign.Description", resourceCulture);
            }
        }
        
        public static string variablegroups_sign_Icon {
            get {
                return ResourceManager.GetString("variablegroups.sign.Icon", resourceCulture);
            }
        }
        
        public static string variablegroups_sign_Text {
            get {
                return ResourceManager.GetString("variablegroups.sign.Text", resourceCulture);
            }
        }
        
        public static string variablegroups_update_Description {
            get {
                return ResourceManager.GetString("variablegroups.update.Description", resourceCulture);
            }
        }
        
        public static string variablegroups_update_Icon {
            get {
                return ResourceManager.GetString("variablegroups.update.Icon", resourceCulture);
            }
        }
        
        public static string variablegroups_update_Text {
            get {
                return ResourceManager.GetString("variablegroups.update.Text", resourceCulture);
            }
        }
        
        public static string variables_history_Icon {
            get {
                return ResourceManager.GetString("variables.history.Icon", resourceCulture);
            }
        }
        
        public static string variables_history_Text {
            get {
                return ResourceManager.GetString("variables.history.Text", resourceCulture);
            }
        }
        
        public static string variables_history_Tooltip {
            get {
                return ResourceManager.GetString("variables.history.Tooltip", resourceCulture);
            }
        }
        
        public static string variables_information_Icon {
            get {
                return ResourceManager.GetString("variables.information.Icon", resourceCulture);
            }
        }
        
        public static string variables_information_Text {
            get {
                return ResourceManager.GetString("variables.information.Text", resourceCulture);
            }
        }
        
        public static string variables_selectuniversals_Description {
            get {
                return ResourceManager.GetString("variables.selectuniversals.Description", resourceCulture);
            }
        }
        
        public static string variables_selectuniversals_Icon {
            get {
                return ResourceManager.GetString("variables.selectuniversals.Icon", resourceCulture);
            }
        }
        
        public static string variables_selectuniversals_Text {
            get {
                return ResourceManager.GetString("variables.selectuniversals.Text", resourceCulture);
            }
        }
        
        public static string workbench_default_Description {
            get {
                return ResourceManager.GetString("workbench.default.Description", resourceCulture);
            }
        }
        
        public static string workbench_default_Icon {
            get {
                return ResourceManager.GetString("workbench.default.Icon", resourceCulture);
            }
        }
        
        public static string workbench_default_Text {
            get {
                return ResourceManager.GetString("workbench.default.Text", resourceCulture);
            }
        }
        
        public static string workspacereports_update_Description {
            get {
                return ResourceManager.GetString("workspacereports.update.Description", resourceCulture);
            }
        }
        
        public static string workspacereports_update_Icon {
            get {
                return ResourceManager.GetString("workspacereports.update.Icon", resourceCulture);
            }
        }
        
        public static string workspacereports_update_Text {
            get {
                return ResourceManager.GetString("workspacereports.update.Text", resourceCulture);
            }
        }
        
        public static string workspaces_overview_Description {
            get {
                return ResourceManager.GetString("workspaces.overview.Description", resourceCulture);
            }
        }
        
        public static string workspaces_overview_Icon {
            get {
                return ResourceManager.GetString("workspaces.overview.Icon", resourceCulture);
            }
        }
        
        public static string workspaces_overview_Text {
            get {
                return ResourceManager.GetString("workspaces.overview.Text", resourceCulture);
            }
        }
        
        public static string workspaces_update_Description {
            get {
                return ResourceManager.GetString("workspaces.update.Description", resourceCulture);
            }
        }
        
        public static string workspaces_update_Icon {
            get {
                return ResourceManager.GetString("workspaces.update.Icon", resourceCulture);
            }
        }
        
        public static string workspaces_update_Text {
            get {
                return ResourceManager.GetString("workspaces.update.Text", resourceCulture);
            }
        }
    }
}
