namespace Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    internal class Pages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Pages() {
        }

           [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Pages", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string account_login_Text {
            get {
                return ResourceManager.GetString("account.login.Text", resourceCulture);
            }
        }
        
        internal static string account_logout_Icon {
            get {
                return ResourceManager.GetString("account.logout.Icon", resourceCulture);
            }
        }
        
        internal static string account_logout_Text {
            get {
                return ResourceManager.GetString("account.logout.Text", resourceCulture);
            }
        }
        
        internal static string account_settings_Description {
            get {
                return ResourceManager.GetString("account.settings.Description", resourceCulture);
            }
        }
        
        internal static string account_settings_Icon {
            get {
                return ResourceManager.GetString("account.settings.Icon", resourceCulture);
            }
        }
        
        internal static string account_settings_Text {
            get {
                return ResourceManager.GetString("account.settings.Text", resourceCulture);
            }
        }
        
        internal static string adverseevents_update_Description {
            get {
                return ResourceManager.GetString("adverseevents.update.Description", resourceCulture);
            }
        }
        
        internal static string adverseevents_update_Icon {
            get {
                return ResourceManager.GetString("adverseevents.update.Icon", resourceCulture);
            }
        }
        
        internal static string adverseevents_update_Text {
            get {
                return ResourceManager.GetString("adverseevents.update.Text", resourceCulture);
            }
        }
        
        internal static string calculatedvariables_update_Description {
            get {
                return ResourceManager.GetString("calculatedvariables.update.Description", resourceCulture);
            }
        }
        
        internal static string calculatedvariables_update_Icon {
            get {
                return ResourceManager.GetString("calculatedvariables.update.Icon", resourceCulture);
            }
        }
        
        internal static string calculatedvariables_update_Text {
            get {
                return ResourceManager.GetString("calculatedvariables.update.Text", resourceCulture);
            }
        }
        
        internal static string charts_update_Description {
            get {
                return ResourceManager.GetString("charts.update.Description", resourceCulture);
            }
        }
        
        internal static string charts_update_Icon {
            get {
                return ResourceManager.GetString("charts.update.Icon", resourceCulture);
            }
        }
        
        internal static string charts_update_Text {
            get {
                return ResourceManager.GetString("charts.update.Text", resourceCulture);
            }
        }
        
        internal static string customers_update_Description {
            get {
                return ResourceManager.GetString("customers.update.Description", resourceCulture);
            }
        }
        
        internal static string customers_update_Icon {
            get {
                return ResourceManager.GetString("customers.update.Icon", resourceCulture);
            }
        }
        
        internal static string customers_update_Text {
            get {
                return ResourceManager.GetString("customers.update.Text", resourceCulture);
            }
        }
        
        internal static string databaseconfiguration_index_Description {
            get {
                return ResourceManager.GetString("databaseconfiguration.index.Description", resourceCulture);
            }
        }
        
        internal static string databaseconfiguration_index_Icon {
            get {
                return ResourceManager.GetString("databaseconfiguration.index.Icon", resourceCulture);
            }
        }
        
        internal static string databaseconfiguration_index_Text {
            get {
                return ResourceManager.GetString("databaseconfiguration.index.Text", resourceCulture);
            }
        }
        
        internal static string databaseconfiguration_update_Description {
            get {
                return ResourceManager.GetString("databaseconfiguration.update.Description", resourceCulture);
            }
        }
        
        internal static string databaseconfiguration_update_Icon {
            get {
                return ResourceManager.GetString("databaseconfiguration.update.Icon", resourceCulture);
            }
        }
        
        internal static string databaseconfiguration_update_Text {
            get {
                return ResourceManager.GetString("databaseconfiguration.update.Text", resourceCulture);
            }
        }
        
        internal static string datasets_default_Description {
            get {
                return ResourceManager.GetString("datasets.default.Description", resourceCulture);
            }
        }
        
        internal static string datasets_default_Icon {
            get {
                return ResourceManager.GetString("datasets.default.Icon", resourceCulture);
            }
        }
        
        internal static string datasets_default_Text {
            get {
                return ResourceManager.GetString("datasets.default.Text", resourceCulture);
            }
        }
        
        internal static string datasets_export_Icon {
            get {
                return ResourceManager.GetString("datasets.export.Icon", resourceCulture);
            }
        }
        
        internal static string datasets_export_Text {
            get {
                return ResourceManager.GetString("datasets.export.Text", resourceCulture);
            }
        }
        
        internal static string datasets_export_Tooltip {
            get {
                return ResourceManager.GetString("datasets.export.Tooltip", resourceCulture);
            }
        }
        
        internal static string datasets_update_Description {
            get {
                return ResourceManager.GetString("datasets.update.Description", resourceCulture);
            }
        }
        
        internal static string datasets_update_Icon {
            get {
                return ResourceManager.GetString("datasets.update.Icon", resourceCulture);
            }
        }
        
        internal static string datasets_update_Text {
            get {
                return ResourceManager.GetString("datasets.update.Text", resourceCulture);
            }
        }
        
        internal static string dataviews_update_Description {
            get {
                return ResourceManager.GetString("dataviews.update.Description", resourceCulture);
            }
        }
        
        internal static string dataviews_update_Icon {
            get {
                return ResourceManager.GetString("dataviews.update.Icon", resourceCulture);
            }
        }
        
        internal static string dataviews_update_Text {
            get {
                return ResourceManager.GetString("dataviews.update.Text", resourceCulture);
            }
        }
        
        internal static string descriptivestatistics_default_Description {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Description", resourceCulture);
            }
        }
        
        internal static string descriptivestatistics_default_Icon {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Icon", resourceCulture);
            }
        }
        
        internal static string descriptivestatistics_default_Text {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Text", resourceCulture);
            }
        }
        
        internal static string descriptivestatistics_default_Tooltip {
            get {
                return ResourceManager.GetString("descriptivestatistics.default.Tooltip", resourceCulture);
            }
        }
        
        internal static string encounters_update_Description {
            get {
                return ResourceManager.GetString("encounters.update.Description", resourceCulture);
            }
        }
        
        internal static string encounters_update_Icon {
            get {
                return ResourceManager.GetString("encounters.update.Icon", resourceCulture);
            }
        }
        
        internal static string Encounters_Update_New_Icon {
            get {
                return ResourceManager.GetString("Encounters.Update.New.Icon", resourceCulture);
            }
        }
        
        internal static string encounters_update_Text {
            get {
                return ResourceManager.GetString("encounters.update.Text", resourceCulture);
            }
        }
        
        internal static string errors_defaulterrorpage_Description {
            get {
                return ResourceManager.GetString("errors.defaulterrorpage.Description", resourceCulture);
            }
        }
        
        internal static string errors_defaulterrorpage_Icon {
            get {
                return ResourceManager.GetString("errors.defaulterrorpage.Icon", resourceCulture);
            }
        }
        
        internal static string errors_defaulterrorpage_Text {
            get {
                return ResourceManager.GetString("errors.defaulterrorpage.Text", resourceCulture);
            }
        }
        
        internal static string ExportButton_Text {
            get {
                return ResourceManager.GetString("ExportButton.Text", resourceCulture);
            }
        }
        
        internal static string files_update_Description {
            get {
                return ResourceManager.GetString("files.update.Description", resourceCulture);
            }
        }
        
        internal static string files_update_Icon {
            get {
                return ResourceManager.GetString("files.update.Icon", resourceCulture);
            }
        }
        
        internal static string files_update_Text {
            get {
                return ResourceManager.GetString("files.update.Text", resourceCulture);
            }
        }
        
        internal static string filters_update_Description {
            get {
                return ResourceManager.GetString("filters.update.Description", resourceCulture);
            }
        }
        
        internal static string filters_update_Icon {
            get {
                return ResourceManager.GetString("filters.update.Icon", resourceCulture);
            }
        }
        
        internal static string filters_update_Text {
            get {
                return ResourceManager.GetString("filters.update.Text", resourceCulture);
            }
        }
        
        internal static string forms_print_Description {
            get {
                return ResourceManager.GetString("forms.print.Description", resourceCulture);
            }
        }
        
        internal static string forms_print_Icon {
            get {
                return ResourceManager.GetString("forms.print.Icon", resourceCulture);
            }
        }
        
        internal static string forms_print_Text {
            get {
                return ResourceManager.GetString("forms.print.Text", resourceCulture);
            }
        }
        
        internal static string home_about_Description {
            get {
                return ResourceManager.GetString("home.about.Description", resourceCulture);
            }
        }
        
        internal static string home_about_Icon {
            get {
                return ResourceManager.GetString("home.about.Icon", resourceCulture);
            }
        }
        
        internal static string home_about_Text {
            get {
                return ResourceManager.GetString("home.about.Text", resourceCulture);
            }
        }
        
        internal static string home_default_Description {
            get {
                return ResourceManager.GetString("home.default.Description", resourceCulture);
            }
        }
        
        internal static string home_default_Icon {
            get {
                return ResourceManager.GetString("home.default.Icon", resourceCulture);
            }
        }
        
        internal static string home_default_Text {
            get {
                return ResourceManager.GetString("home.default.Text", resourceCulture);
            }
        }
        
        internal static string home_firsttime_Text {
            get {
                return ResourceManager.GetString("home.firsttime.Text", resourceCulture);
            }
        }
        
        internal static string home_firsttime_Tooltip {
            get {
                return ResourceManager.GetString("home.firsttime.Tooltip", resourceCulture);
            }
        }
        
        internal static string intervals_update_Description {
            get {
                return ResourceManager.GetString("intervals.update.Description", resourceCulture);
            }
        }
        
        internal static string intervals_update_Icon {
            get {
                return ResourceManager.GetString("intervals.update.Icon", resourceCulture);
            }
        }
        
        internal static string intervals_update_Text {
            get {
                return ResourceManager.GetString("intervals.update.Text", resourceCulture);
            }
        }
        
        internal static string medicationclasses_update_Description {
            get {
                return ResourceManager.GetString("medicationclasses.update.Description", resourceCulture);
            }
        }
        
        internal static string medicationclasses_update_Icon {
            get {
                return ResourceManager.GetString("medicationclasses.update.Icon", resourceCulture);
            }
        }
        
        internal static string medicationclasses_update_Text {
            get {
                return ResourceManager.GetString("medicationclasses.update.Text", resourceCulture);
            }
        }
        
        internal static string medicationGroups_update_Description {
            get {
                return ResourceManager.GetString("medicationGroups.update.Description", resourceCulture);
            }
        }
        
        internal static string medicationGroups_update_Icon {
            get {
                return ResourceManager.GetString("medicationGroups.update.Icon", resourceCulture);
            }
        }
        
        internal static string medicationGroups_update_Text {
            get {
                return ResourceManager.GetString("medicationGroups.update.Text", resourceCulture);
            }
        }
        
        internal static string medications_default_Description {
            get {
                return ResourceManager.GetString("medications.default.Description", resourceCulture);
            }
        }
        
        internal static string medications_default_Icon {
            get {
                return ResourceManager.GetString("medications.default.Icon", resourceCulture);
            }
        }
        
        internal static string medications_default_Text {
            get {
                return ResourceManager.GetString("medications.default.Text", resourceCulture);
            }
        }
        
        internal static string medications_update_Icon {
            get {
                return ResourceManager.GetString("medications.update.Icon", resourceCulture);
            }
        }
        
        internal static string medications_update_Text {
            get {
                return ResourceManager.GetString("medications.update.Text", resourceCulture);
            }
        }
        
        internal static string miscellaneous_FindUsages_Description {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Description", resourceCulture);
            }
        }
        
        internal static string miscellaneous_FindUsages_Icon {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Icon", resourceCulture);
            }
        }
        
        internal static string miscellaneous_FindUsages_Text {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Text", resourceCulture);
            }
        }
        
        internal static string miscellaneous_FindUsages_Tooltip {
            get {
                return ResourceManager.GetString("miscellaneous.FindUsages.Tooltip", resourceCulture);
            }
        }
        
        internal static string outputintervalgroups_update_Description {
            get {
                return ResourceManager.GetString("outputintervalgroups.update.Description", resourceCulture);
            }
        }
        
        internal static string outputintervalgroups_update_Icon {
            get {
                return ResourceManager.GetString("outputintervalgroups.update.Icon", resourceCulture);
            }
        }
        
        internal static string outputintervalgroups_update_Text {
            get {
                return ResourceManager.GetString("outputintervalgroups.update.Text", resourceCulture);
            }
        }
        
        internal static string projects_default_Icon {
            get {
                return ResourceManager.GetString("projects.default.Icon", resourceCulture);
            }
        }
        
        internal static string projects_default_Text {
            get {
                return ResourceManager.GetString("projects.default.Text", resourceCulture);
            }
        }
        
        internal static string projects_importdata_Description {
            get {
                return ResourceManager.GetString("projects.importdata.Description", resourceCulture);
            }
        }
        
        internal static string projects_importdata_Icon {
            get {
                return ResourceManager.GetString("projects.importdata.Icon", resourceCulture);
            }
        }
        
        internal static string projects_importdata_Text {
            get {
                return ResourceManager.GetString("projects.importdata.Text", resourceCulture);
            }
        }
        
        internal static string projects_managedata_Description {
            get {
                return ResourceManager.GetString("projects.managedata.Description", resourceCulture);
            }
        }
        
        internal static string projects_managedata_Icon {
            get {
                return ResourceManager.GetString("projects.managedata.Icon", resourceCulture);
            }
        }
        
        internal static string projects_managedata_Text {
            get {
                return ResourceManager.GetString("projects.managedata.Text", resourceCulture);
            }
        }
        
        internal static string projects_overview_Description {
            get {
                return ResourceManager.GetString("projects.overview.Description", resourceCulture);
            }
        }
        
        internal static string projects_overview_Icon {
            get {
                return ResourceManager.GetString("projects.overview.Icon", resourceCulture);
            }
        }
        
        internal static string projects_overview_Text {
            get {
                return ResourceManager.GetString("projects.overview.Text", resourceCulture);
            }
        }
        
        internal static string projects_selectmedications_Description {
            get {
                return ResourceManager.GetString("projects.selectmedications.Description", resourceCulture);
            }
        }
        
        internal static string projects_selectmedications_Icon {
            get {
                return ResourceManager.GetString("projects.selectmedications.Icon", resourceCulture);
            }
        }
        
        internal static string projects_selectmedications_Text {
            get {
                return ResourceManager.GetString("projects.selectmedications.Text", resourceCulture);
            }
        }
        
        internal static string projects_subjectmaintenance_Description {
            get {
                return ResourceManager.GetString("projects.subjectmaintenance.Description", resourceCulture);
            }
        }
        
        internal static string projects_subjectmaintenance_Icon {
            get {
                return ResourceManager.GetString("projects.subjectmaintenance.Icon", resourceCulture);
            }
        }
        
        internal static string projects_subjectmaintenance_Text {
            get {
                return ResourceManager.GetString("projects.subjectmaintenance.Text", resourceCulture);
            }
        }
        
        internal static string projects_updateexpression_Description {
            get {
                return ResourceManager.GetString("projects.updateexpression.Description", resourceCulture);
            }
        }
        
        internal static string projects_updateexpression_Icon {
            get {
                return ResourceManager.GetString("projects.updateexpression.Icon", resourceCulture);
            }
        }
        
        internal static string projects_updateexpression_Text {
            get {
                return ResourceManager.GetString("projects.updateexpression.Text", resourceCulture);
            }
        }
        
        internal static string projects_update_Description {
            get {
                return ResourceManager.GetString("projects.update.Description", resourceCulture);
            }
        }
        
        internal static string projects_update_Icon {
            get {
                return ResourceManager.GetString("projects.update.Icon", resourceCulture);
            }
        }
        
        internal static string projects_update_Text {
            get {
                return ResourceManager.GetString("projects.update.Text", resourceCulture);
            }
        }
        
        internal static string projects_userroleassignment_Description {
            get {
                return ResourceManager.GetString("projects.userroleassignment.Description", resourceCulture);
            }
        }
        
        internal static string projects_userroleassignment_Icon {
            get {
                return ResourceManager.GetString("projects.userroleassignment.Icon", resourceCulture);
            }
        }
        
        internal static string projects_userroleassignment_Text {
            get {
                return ResourceManager.GetString("projects.userroleassignment.Text", resourceCulture);
            }
        }
        
        internal static string project_default_Description {
            get {
                return ResourceManager.GetString("project.default.Description", resourceCulture);
            }
        }
        
        internal static string queries_update_Description {
            get {
                return ResourceManager.GetString("queries.update.Description", resourceCulture);
            }
        }
        
        internal static string queries_update_Icon {
            get {
                return ResourceManager.GetString("queries.update.Icon", resourceCulture);
            }
        }
        
        internal static string queries_update_Text {
            get {
                return ResourceManager.GetString("queries.update.Text", resourceCulture);
            }
        }
        
        internal static string randomizations_configure_Description {
            get {
                return ResourceManager.GetString("randomizations.configure.Description", resourceCulture);
            }
        }
        
        internal static string randomizations_configure_Icon {
            get {
                return ResourceManager.GetString("randomizations.configure.Icon", resourceCulture);
            }
        }
        
        internal static string randomizations_configure_Text {
            get {
                return ResourceManager.GetString("randomizations.configure.Text", resourceCulture);
            }
        }
        
        internal static string recodedvariables_update_Description {
            get {
                return ResourceManager.GetString("recodedvariables.update.Description", resourceCulture);
            }
        }
        
        internal static string recodedvariables_update_Icon {
            get {
                return ResourceManager.GetString("recodedvariables.update.Icon", resourceCulture);
            }
        }
        
        internal static string recodedvariables_update_New_Icon {
            get {
                return ResourceManager.GetString("recodedvariables.update.New.Icon", resourceCulture);
            }
        }
        
        internal static string recodedvariables_update_New_Tooltip {
            get {
                return ResourceManager.GetString("recodedvariables.update.New.Tooltip", resourceCulture);
            }
        }
        
        internal static string recodedvariables_update_Text {
            get {
                return ResourceManager.GetString("recodedvariables.update.Text", resourceCulture);
            }
        }
        
        internal static string reports_default_Description {
            get {
                return ResourceManager.GetString("reports.default.Description", resourceCulture);
            }
        }
        
        internal static string reports_default_Icon {
            get {
                return ResourceManager.GetString("reports.default.Icon", resourceCulture);
            }
        }
        
        internal static string reports_default_Text {
            get {
                return ResourceManager.GetString("reports.default.Text", resourceCulture);
            }
        }
        
        internal static string sites_update_Description {
            get {
                return ResourceManager.GetString("sites.update.Description", resourceCulture);
            }
        }
        
        internal static string sites_update_Icon {
            get {
                return ResourceManager.GetString("sites.update.Icon", resourceCulture);
            }
        }
        
        internal static string sites_update_Text {
            get {
                return ResourceManager.GetString("sites.update.Text", resourceCulture);
            }
        }
        
        internal static string subjecthome_accountsettings_Icon {
            get {
                return ResourceManager.GetString("subjecthome.accountsettings.Icon", resourceCulture);
            }
        }
        
        internal static string subjecthome_accountsettings_Text {
            get {
                return ResourceManager.GetString("subjecthome.accountsettings.Text", resourceCulture);
            }
        }
        
        internal static string subjecthome_changepassword_Description {
            get {
                return ResourceManager.GetString("subjecthome.changepassword.Description", resourceCulture);
            }
        }
        
        internal static string subjecthome_changepassword_Icon {
            get {
                return ResourceManager.GetString("subjecthome.changepassword.Icon", resourceCulture);
            }
        }
        
        internal static string subjecthome_changepassword_Text {
            get {
                return ResourceManager.GetString("subjecthome.changepassword.Text", resourceCulture);
            }
        }
        
        internal static string subjecthome_default_Description {
            get {
                return ResourceManager.GetString("subjecthome.default.Description", resourceCulture);
            }
        }
        
        internal static string subjecthome_default_Icon {
            get {
                return ResourceManager.GetString("subjecthome.default.Icon", resourceCulture);
            }
        }
        
        internal static string subjecthome_default_Text {
            get {
                return ResourceManager.GetString("subjecthome.default.Text", resourceCulture);
            }
        }
        
        internal static string subjecthome_selectproject_Description {
            get {
                return ResourceManager.GetString("subjecthome.selectproject.Description", resourceCulture);
            }
        }
        
        internal static string subjecthome_selectproject_Icon {
            get {
                return ResourceManager.GetString("subjecthome.selectproject.Icon", resourceCulture);
            }
        }
        
        internal static string subjecthome_selectproject_Text {
            get {
                return ResourceManager.GetString("subjecthome.selectproject.Text", resourceCulture);
            }
        }
        
        internal static string subjecthome_variablegroupupdate_Icon {
            get {
                return ResourceManager.GetString("subjecthome.variablegroupupdate.Icon", resourceCulture);
            }
        }
        
        internal static string subjecthome_variablegroupupdate_Text {
            get {
                return ResourceManager.GetString("subjecthome.variablegroupupdate.Text", resourceCulture);
            }
        }
        
        internal static string subjectmedications_update_Description {
            get {
                return ResourceManager.GetString("subjectmedications.update.Description", resourceCulture);
            }
        }
        
        internal static string subjectmedications_update_Icon {
            get {
                return ResourceManager.GetString("subjectmedications.update.Icon", resourceCulture);
            }
        }
        
        internal static string subjectmedications_update_Text {
            get {
                return ResourceManager.GetString("subjectmedications.update.Text", resourceCulture);
            }
        }
        
        internal static string subjectreports_update_Description {
            get {
                return ResourceManager.GetString("subjectreports.update.Description", resourceCulture);
            }
        }
        
        internal static string subjectreports_update_Icon {
            get {
                return ResourceManager.GetString("subjectreports.update.Icon", resourceCulture);
            }
        }
        
        internal static string subjectreports_update_Text {
            get {
                return ResourceManager.GetString("subjectreports.update.Text", resourceCulture);
            }
        }
        
        internal static string subjects_accountsettings_Description {
            get {
                return ResourceManager.GetString("subjects.accountsettings.Description", resourceCulture);
            }
        }
        
        internal static string subjects_accountsettings_Icon {
            get {
                return ResourceManager.GetString("subjects.accountsettings.Icon", resourceCulture);
            }
        }
        
        internal static string subjects_accountsettings_Text {
            get {
                return ResourceManager.GetString("subjects.accountsettings.Text", resourceCulture);
            }
        }
        
        internal static string subjects_default_Text {
            get {
                return ResourceManager.GetString("subjects.default.Text", resourceCulture);
            }
        }
        
        internal static string subjects_overview_Description {
            get {
                return ResourceManager.GetString("subjects.overview.Description", resourceCulture);
            }
        }
        
        internal static string subjects_overview_Icon {
            get {
                return ResourceManager.GetString("subjects.overview.Icon", resourceCulture);
            }
        }
        
        internal static string subjects_overview_Text {
            get {
                return ResourceManager.GetString("subjects.overview.Text", resourceCulture);
            }
        }
        
        internal static string subjects_search_Description {
            get {
                return ResourceManager.GetString("subjects.search.Description", resourceCulture);
            }
        }
        
        internal static string subjects_search_Icon {
            get {
                return ResourceManager.GetString("subjects.search.Icon", resourceCulture);
            }
        }
        
        internal static string subjects_search_Text {
            get {
                return ResourceManager.GetString("subjects.search.Text", resourceCulture);
            }
        }
        
        internal static string subjects_UpdateIdentity_Description {
            get {
                return ResourceManager.GetString("subjects.UpdateIdentity.Description", resourceCulture);
            }
        }
        
        internal static string subjects_UpdateIdentity_Icon {
            get {
                return ResourceManager.GetString("subjects.UpdateIdentity.Icon", resourceCulture);
            }
        }
        
        internal static string subjects_UpdateIdentity_Text {
            get {
                return ResourceManager.GetString("subjects.UpdateIdentity.Text", resourceCulture);
            }
        }
        
        internal static string subjects_update_Icon {
            get {
                return ResourceManager.GetString("subjects.update.Icon", resourceCulture);
            }
        }
        
        internal static string subjects_update_Text {
            get {
                return ResourceManager.GetString("subjects.update.Text", resourceCulture);
            }
        }
        
        internal static string systemadministration_default_Description {
            get {
                return ResourceManager.GetString("systemadministration.default.Description", resourceCulture);
            }
        }
        
        internal static string systemadministration_default_Icon {
            get {
                return ResourceManager.GetString("systemadministration.default.Icon", resourceCulture);
            }
        }
        
        internal static string systemadministration_default_Text {
            get {
                return ResourceManager.GetString("systemadministration.default.Text", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_invalid_Description {
            get {
                return ResourceManager.GetString("systemconfiguration.invalid.Description", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_invalid_Icon {
            get {
                return ResourceManager.GetString("systemconfiguration.invalid.Icon", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_invalid_Text {
            get {
                return ResourceManager.GetString("systemconfiguration.invalid.Text", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_update_Description {
            get {
                return ResourceManager.GetString("systemconfiguration.update.Description", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_update_Icon {
            get {
                return ResourceManager.GetString("systemconfiguration.update.Icon", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_update_Text {
            get {
                return ResourceManager.GetString("systemconfiguration.update.Text", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_wizard_Description {
            get {
                return ResourceManager.GetString("systemconfiguration.wizard.Description", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_wizard_Icon {
            get {
                return ResourceManager.GetString("systemconfiguration.wizard.Icon", resourceCulture);
            }
        }
        
        internal static string systemconfiguration_wizard_Text {
            get {
                return ResourceManager.GetString("systemconfiguration.wizard.Text", resourceCulture);
            }
        }
        
        internal static string systemsetup_default_Description {
            get {
                return ResourceManager.GetString("systemsetup.default.Description", resourceCulture);
            }
        }
        
        internal static string systemsetup_default_Icon {
            get {
                return ResourceManager.GetString("systemsetup.default.Icon", resourceCulture);
            }
        }
        
        internal static string systemsetup_default_Text {
            get {
                return ResourceManager.GetString("systemsetup.default.Text", resourceCulture);
            }
        }
        
        internal static string tables_update_Description {
            get {
                return ResourceManager.GetString("tables.update.Description", resourceCulture);
            }
        }
        
        internal static string tables_update_Icon {
            get {
                return ResourceManager.GetString("tables.update.Icon", resourceCulture);
            }
        }
        
        internal static string tables_update_Text {
            get {
                return ResourceManager.GetString("tables.update.Text", resourceCulture);
            }
        }
        
        internal static string tasks_update_Icon {
            get {
                return ResourceManager.GetString("tasks.update.Icon", resourceCulture);
            }
        }
        
        internal static string tasks_update_Text {
            get {
                return ResourceManager.GetString("tasks.update.Text", resourceCulture);
            }
        }
        
        internal static string treatmentgroups_update_Description {
            get {
                return ResourceManager.GetString("treatmentgroups.update.Description", resourceCulture);
            }
        }
        
        internal static string treatmentgroups_update_Icon {
            get {
                return ResourceManager.GetString("treatmentgroups.update.Icon", resourceCulture);
            }
        }
        
        internal static string treatmentgroups_update_Text {
            get {
                return ResourceManager.GetString("treatmentgroups.update.Text", resourceCulture);
            }
        }
        
        internal static string users_list_Decription {
            get {
                return ResourceManager.GetString("users.list.Decription", resourceCulture);
            }
        }
        
        internal static string users_list_Icon {
            get {
                return ResourceManager.GetString("users.list.Icon", resourceCulture);
            }
        }
        
        internal static string users_list_Text {
            get {
                return ResourceManager.GetString("users.list.Text", resourceCulture);
            }
        }
        
        internal static string users_selectworkspaceusers_Description {
            get {
                return ResourceManager.GetString("users.selectworkspaceusers.Description", resourceCulture);
            }
        }
        
        internal static string users_selectworkspaceusers_Icon {
            get {
                return ResourceManager.GetString("users.selectworkspaceusers.Icon", resourceCulture);
            }
        }
        
        internal static string users_selectworkspaceusers_Text {
            get {
                return ResourceManager.GetString("users.selectworkspaceusers.Text", resourceCulture);
            }
        }
        
        internal static string variablegroups_import_Description {
            get {
                return ResourceManager.GetString("variablegroups.import.Description", resourceCulture);
            }
        }
        
        internal static string variablegroups_import_Icon {
            get {
                return ResourceManager.GetString("variablegroups.import.Icon", resourceCulture);
            }
        }
        
        internal static string variablegroups_import_Text {
            get {
                return ResourceManager.GetString("variablegroups.import.Text", resourceCulture);
            }
        }
        
        internal static string variablegroups_sign_Description {
            get {
                return ResourceManager.GetString("variablegroups.sign.Description", resourceCulture);
            }
        }
        
        internal static string variablegroups_sign_Icon {
            get {
                return ResourceManager.GetString("variablegroups.sign.Icon", resourceCulture);
            }
        }
        
        internal static string variablegroups_sign_Text {
            get {
                return ResourceManager.GetString("variablegroups.sign.Text", resourceCulture);
            }
        }
        
        internal static string variablegroups_update_Description {
            get {
                return ResourceManager.GetString("variablegroups.update.Description", resourceCulture);
            }
        }
        
        internal static string variablegroups_update_Icon {
            get {
                return ResourceManager.GetString("variablegroups.update.Icon", resourceCulture);
            }
        }
        
        internal static string variablegroups_update_Text {
            get {
                return ResourceManager.GetString("variablegroups.update.Text", resourceCulture);
            }
        }
        
        internal static string variables_history_Icon {
            get {
                return ResourceManager.GetString("variables.history.Icon", resourceCulture);
            }
        }
        
        internal static string variables_history_Text {
            get {
                return ResourceManager.GetString("variables.history.Text", resourceCulture);
            }
        }
        
        internal static string variables_history_Tooltip {
            get {
                return ResourceManager.GetString("variables.history.Tooltip", resourceCulture);
            }
        }
        
        internal static string variables_information_Icon {
            get {
                return ResourceManager.GetString("variables.information.Icon", resourceCulture);
            }
        }
        
        internal static string variables_information_Text {
            get {
                return ResourceManager.GetString("variables.information.Text", resourceCulture);
            }
        }
        
        internal static string variables_selectuniversals_Description {
            get {
                return ResourceManager.GetString("variables.selectuniversals.Description", resourceCulture);
            }
        }
        
        internal static string variables_selectuniversals_Icon {
            get {
                return ResourceManager.GetString("variables.selectuniversals.Icon", resourceCulture);
            }
        }
        
        internal static string variables_selectuniversals_Text {
            get {
                return ResourceManager.GetString("variables.selectuniversals.Text", resourceCulture);
            }
        }
        
        internal static string workbench_default_Description {
            get {
                return ResourceManager.GetString("workbench.default.Description", resourceCulture);
            }
        }
        
        internal static string workbench_default_Icon {
            get {
                return ResourceManager.GetString("workbench.default.Icon", resourceCulture);
            }
        }
        
        internal static string workbench_default_Text {
            get {
                return ResourceManager.GetString("workbench.default.Text", resourceCulture);
            }
        }
        
        internal static string workspacereports_update_Description {
            get {
                return ResourceManager.GetString("workspacereports.update.Description", resourceCulture);
            }
        }
        
        internal static string workspacereports_update_Icon {
            get {
                return ResourceManager.GetString("workspacereports.update.Icon", resourceCulture);
            }
        }
        
        internal static string workspacereports_update_Text {
            get {
                return ResourceManager.GetString("workspacereports.update.Text", resourceCulture);
            }
        }
        
        internal static string workspaces_overview_Description {
            get {
                return ResourceManager.GetString("workspaces.overview.Description", resourceCulture);
            }
        }
        
        internal static string workspaces_overview_Icon {
            get {
                return ResourceManager.GetString("workspaces.overview.Icon", resourceCulture);
            }
        }
        
        internal static string workspaces_overview_Text {
            get {
                return ResourceManager.GetString("workspaces.overview.Text", resourceCulture);
            }
        }
        
        internal static string workspaces_update_Description {
            get {
                return ResourceManager.GetString("workspaces.update.Description", resourceCulture);
            }
        }
        
        internal static string workspaces_update_Icon {
            get {
                return ResourceManager.GetString("workspaces.update.Icon", resourceCulture);
            }
        }
        
        internal static string workspaces_update_Text {
            get {
                return ResourceManager.GetString("workspaces.update.Text", resourceCulture);
            }
        }
    }
}
