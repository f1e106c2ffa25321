/*
 * Reads a CDISC ODM file and recreates its projects in the database, together with their sites,
 * users, variable groups, project subject expression, intervals and subject report templates. The
 * static ImportOdm checks that the file is XML with an ODM root and then runs the import. On any
 * exception it deletes the project, sites and users this instance recorded as created, then
 * rethrows. Within each Study the order is fixed: the project is built and its sites resolved, and
 * only if no errors exist so far is the project saved and the dependent parts imported. Site and
 * variable group import produce maps from the numeric part of their OIDs to database ids or
 * objects, and user role import and interval import consume those maps. Non-fatal problems go to
 * Warnings.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.ImportExportVersioning;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.Cdisc
{
    using User = CymeVik.Business.Users.User;
    public class CdiscImporter : CdiscBase
    {
        /// <summary>
        /// Any entry here, whether copied from the project importer or added by ImportSites, skips
        /// saving and the dependent import for this and every later Study.
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Holds only sites this import created, so Rollback never deletes sites that existed
        /// before the import.
        /// </summary>
        private readonly List<Site> _sitesAdded = new List<Site>();
        /// <summary>
        /// Holds only users this import created, so users that already existed survive a rollback.
        /// </summary>
        private readonly List<User> _usersAdded = new List<User>();

        /// <summary>
        /// Set only after ProjectManager.UpdateData has saved the project. With several Study nodes
        /// it holds the most recently saved one, which is the only project Rollback deletes.
        /// </summary>
        Project _project;

        public List<ValidationMessage> Errors
        {
            get { return _errors; }
        }

        public Project Project
        {
            get { return _project; }
        }

        public List<ValidationMessage> Warnings
        {
            get { return _warnings; }
        }

        /// <summary>
        /// Collects skipped sites and users; nothing added here stops the import.
        /// </summary>
        readonly private List<ValidationMessage> _warnings = new List<ValidationMessage>();

        private readonly CdiscImporterOptions _options;

        public static CdiscImporter ImportOdm(CdiscImporterOptions options)
        {
            var document = new XmlDocument();

            // Verification runs before the importer is built, so a bad file throws before anything
            // is written to the database.
            LoadAndVerifyXmlFile(document, options.FileNameOnServer, options.UsersFileName);

            var importer = new CdiscImporter(document, options);

            try
            {
                importer.ImportOdm();
            }
            catch
            {
                importer.Rollback();
                throw;
            }

            return importer;
        }

        private static void LoadAndVerifyXmlFile(XmlDocument document, string fileNameOnServer, string usersFileName)
        {
            try
            {
                // Any load failure, such as a missing file or malformed XML, is rethrown with a
                // message that names the user's file name and not the server path.
                document.Load(fileNameOnServer);
            }
            catch (Exception e)
            {
                var message = new ValidationMessage("ImportFileNotXml", usersFileName);
                throw new CymeVikException("The file you selected is not in a valid XML format.", e, message);
            }

            // The root element must be the document's last node; an XML declaration before it does
            // not matter.
            XmlNode root = document.LastChild;

            if (root == null || (root.Name != "ODM"))
            {
                var message = new ValidationMessage("ImportFileNotAProject", usersFileName);
                throw new CymeVikException("The file you selected is not a valid Project Import file. Perhaps you are trying to import a Variable Group as a Project.",
                    message);
            }
        }

        public CdiscImporterOptions Options
        {
            get { return _options; }
        }

        public CdiscImporter(XmlDocument document, CdiscImporterOptions options)
            : base(document)
        {
            _options = options;
        }

        public void ImportOdm()
        {
            // The upgrade runs first so every importer below reads elements in the current format.
            ProjectUpgrader.UpgradeToCurrentVersion(Document);

            var projectImporter = new CdiscProjectImporter(Document, Options.CustomerId, Options.UserId);

            // The static entry point has already checked for the ODM root. A caller using the
            // constructor directly gets a NullReferenceException below if the root is absent.
            var odm = (XmlElement)Document.SelectSingleNode("ODM");

            XmlNodeList projectNodes = odm.SelectNodes("Study");

            foreach (XmlElement projectNode in projectNodes)
            {
                var metaDataVersion = (XmlElement)projectNode.SelectSingleNode("MetaDataVersion");
                // AdminData is read from the ODM root and not from the Study, so every Study uses
                // the same locations and users.
                var adminData = (XmlElement)odm.SelectSingleNode("AdminData");

                Project project = projectImporter.CreateProject(projectNode);

                // An option replaces the value from the file only when it is non-empty.
                if (!StringUtils.IsEmpty(Options.ProjectName))
                {
                    project.ProjectName = Options.ProjectName;
                }

                if (!StringUtils.IsEmpty(Options.LicenseKey))
                {
                    project.LicenseKey = Options.LicenseKey;
                }

                if (projectImporter.Errors.Count > 0)
                {
                    _errors.AddRange(projectImporter.Errors);
                }

                // Sites are resolved before the save; ImportSites adds them to the project and may
                // record the error that stops this Study.
                IDictionary<int, int> siteFormXRef = ImportSites(adminData, project);

                //If we have any errors here it means we have no sites so we can stop importing
                if (Errors.Count <= 0)
                {
                    //Have to update data because VariableAliasProvider needs the project id
                    ProjectManager.UpdateData(Options.UserId, project, null);
                    // Recorded only after the save, so Rollback never tries to delete a project
                    // that was not stored.
                    _project = project;

                    // Users need the site map to resolve site OIDs in their role assignments.
                    ImportUsers(adminData, project, siteFormXRef);

                    // Variable groups are imported before the subject expression and the
                    // intervals: the alias provider looks the groups up, and intervals resolve
                    // them through the returned map.
                    IDictionary<int, VariableGroup> variableGroupFormXRef = ImportVariableGroups(Options.UserId,
                        Options.CustomerId, project, metaDataVersion);

                    ImportVariableGroupSetExpression(Options.UserId, Options.CustomerId, projectImporter, project, projectNode);

                    ImportIntervals(Options.UserId, Options.CustomerId, project, variableGroupFormXRef, metaDataVersion);

                    ImportSubjectReportTemplates(Options.UserId, Options.CustomerId, project.ProjectId.Value, metaDataVersion);
                }
            }
        }

        public void Rollback()
        {
            if (Project != null)
            {
                // The project is deleted before the sites and users that were created with it.
                ProjectManager.Delete(Project.ProjectId.Value);
            }

            foreach (Site site in _sitesAdded)
            {
                SiteManager.Delete(site.SiteId);
            }

            foreach (User user in _usersAdded)
            {
                UserManager.Delete(user.UserId);
            }
        }

        private void ImportIntervals(int userId, int customerId, Project project,
            IDictionary<int, VariableGroup> variableGroupFormXRef, XmlElement metaDataVersion)
        {
            XmlNodeList intervalNodes = metaDataVersion.SelectNodes("StudyEventDef");

            var intervalImporter = new CdiscIntervalImporter(Document, userId, customerId, project.ProjectId.Value);

            foreach (XmlElement intervalNode in intervalNodes)
            {
                Interval interval = intervalImporter.CreateInterval(metaDataVersion, intervalNode, variableGroupFormXRef);

                // Each interval is saved as soon as it is built, so a failure part-way leaves the
                // earlier intervals stored until Rollback deletes the project.
                IntervalManager.UpdateData(userId, customerId, interval, false);
            }
        }

        private IDictionary<int, int> ImportSites(XmlElement adminData, Project project)
        {
            var siteImporter = new CdiscSiteImporter(Document);
            XmlNodeList siteNodes = adminData.SelectNodes("Location");

            IDictionary<int, int> siteXRef = new Dictionary<int, int>();

            bool atLeastOneSiteAdded = false;

            foreach (XmlElement siteNode in siteNodes)
            {
                Site site = siteImporter.CreateSite(Options.UserId, Options.CustomerId, adminData, siteNode);

                Site siteExisting = SiteManager.SelectDataBySiteCode(Options.UserId, Options.CustomerId, site.SiteCode);

                // An unknown site code with site creation off gives a warning, and that Location
                // is left out of the map and the project.
                if (siteExisting == null && !Options.CreateSitesThatDoNotExist)
                {
                    var siteNotFoundMessage = new ValidationMessage("SiteDoesNotExist", site.SiteCode, site.SiteName);
                    Warnings.Add(siteNotFoundMessage);
                }
                else
                {
                    // With the option on, the code is checked again: an unknown code is saved and
                    // tracked for rollback, and a known code is reloaded from the database.
                    if (Options.CreateSitesThatDoNotExist) //Check to see if we have to check the site not found option first
                    {
                        if (SiteManager.GetSiteNameByCode(Options.CustomerId, site.SiteCode) == null)
                        {
                            SiteManager.UpdateData(site);
                            _sitesAdded.Add(site);
                            siteExisting = site;
                        }
                        else
                        {
                            siteExisting = SiteManager.SelectDataBySiteCode(Options.UserId, Options.CustomerId, site.SiteCode);
                        }
                    }

                    // siteExisting is non-null here, because it was either found by code or just
                    // created.
                    project.AddSite(siteExisting.SiteId);

                    atLeastOneSiteAdded = true;

                    // A Location OID whose token after the dot is 3, for a site with database id
                    // 40, maps 3 to 40. A repeated number makes Dictionary.Add throw
                    // ArgumentException, which ImportOdm turns into a rollback.
                    int xRefId = GetIdFromOID(GetNodeAttributeString(siteNode, "OID"));

                    siteXRef.Add(xRefId, siteExisting.SiteId);
                }
            }

            // The error is raised only when there were no Location nodes or every one was skipped.
            if (!atLeastOneSiteAdded)
            {
                var message = new ValidationMessage("NoValidSitesForProject");
                Errors.Add(message);
            }

            return siteXRef;
        }

        private void ImportSubjectReportTemplates(int userId, int customerId, int projectId, XmlElement metaDataVersion)
        {
            XmlNodeList subjectReportTemplateNodes = metaDataVersion.SelectNodes("SubjectReportTemplateExt");

            var subjectReportTemplateImporter = new CdiscSubjectReportTemplateImporter(Document);

            foreach (XmlElement templateNode in subjectReportTemplateNodes)
            {
                SubjectReportTemplate subjectReportTemplate =
                    subjectReportTemplateImporter.CreateSubjectReportTemplate(userId, customerId, projectId, templateNode);

                // Each template is saved as soon as it is built.
                SubjectReportTemplateManager.UpdateData(subjectReportTemplate);
            }
        }

        private void ImportUsers(XmlElement adminData, Project project, IDictionary<int, int> siteXRef)
        {
            var userImporter = new CdiscUserImporter(Document);

            XmlNodeList userNodes = adminData.SelectNodes("User");

            foreach (XmlElement userNode in userNodes)
            {
                User user = userImporter.CreateUser(Options.UserId, Options.CustomerId, adminData, userNode);

                User existingUser = UserManager.SelectSetupDataByLoginName(Options.UserId, project.ProjectId,
                    user.LoginName);

                // A login name owned by another customer is never changed, only reported. An
                // existing user of this customer is left untouched, with no warning, when role
                // import is off.
                if (existingUser != null && existingUser.CustomerId != Options.CustomerId)
                {
                    var message = new ValidationMessage("LoginNameExistsInAnotherCustomer", existingUser.LoginName);
                    Warnings.Add(message);
                }
                else if (existingUser != null && Options.ImportUserRoleAssignments)
                {
                    userImporter.PopulateUserProjectRoles(project.ProjectId.Value, siteXRef, existingUser, userNode);

                    UserManager.UpdateData(existingUser);
                }
                else if (existingUser == null && Options.CreateUsersThatDoNotExist)
                {
                    // The new user is saved before its roles are filled in and saved again
                    // afterwards, then tracked so Rollback can delete it.
                    UserManager.UpdateData(user);

                    userImporter.PopulateUserProjectRoles(project.ProjectId.Value, siteXRef, user, userNode);

                    UserManager.UpdateData(user);

                    _usersAdded.Add(user);
                }
                else if (existingUser == null)
                {
                    var message = new ValidationMessage("LoginNameNotFound", user.LoginName);
                    Warnings.Add(message);
                }
            }
        }

        private IDictionary<int, VariableGroup> ImportVariableGroups(int userId, int customerId, Project project,
            XmlElement metaDataVersion)
        {
            var variableGroupImporter = new CdiscVariableGroupImporter(Document, userId, customerId,
                project.ProjectId.Value, project.UseVersioning);

            XmlNodeList variableGroupNodes = metaDataVersion.SelectNodes("ItemGroupDef");

            IDictionary<int, VariableGroup> variableGroupFromXRef = new Dictionary<int, VariableGroup>();

            foreach (XmlElement variableGroupNode in variableGroupNodes)
            {
                string oid = GetNodeAttributeString(variableGroupNode, "OID");
                // Pairs each ItemGroupDef with the ItemGroupDefExt that has the same OID. If there
                // is no match, SelectSingleNode returns null and null is passed on.
                string xpath = string.Format("{0}[@OID='{1}']", "ItemGroupDefExt", oid);

                var variableGroupNodeExt = (XmlElement)metaDataVersion.SelectSingleNode(xpath);

                VariableGroup variableGroup = variableGroupImporter.CreateVariableGroup(metaDataVersion,
                    variableGroupNode, variableGroupNodeExt);

                // The returned object replaces the local one, and Publish reads its identity and
                // LastUpdateDate; LastUpdateDate.Value throws when that date is null.
                variableGroup = VariableGroupManager.UpdateDataAndRecreateVariableGroup(variableGroup, VariableGroupRequirednessChanges.Default);

                if (project.UseVersioning)
                {
                    VariableGroupManager.Publish(userId, variableGroup.VariableGroupIdentity, "IMPORT", variableGroup.LastUpdateDate.Value);
                }

                // This map lets ImportIntervals link each StudyEventDef to the groups saved here.
                int xRefId = GetIdFromOID(oid);

                variableGroupFromXRef.Add(xRefId, variableGroup);
            }

            return variableGroupFromXRef;
        }

        private static void ImportVariableGroupSetExpression(int userId, int customerId, CdiscProjectImporter importer,
            Project project, XmlElement studyNode)
        {
            //Create the variableGroupAliasProvider needed to look up the variables and variable groups in the expressions
            var variableGroupAliasProvider = new VariableAliasProvider(customerId, project.ProjectId, userId, VariableGroupCategory.Participant, CollectionUtils.EMPTY_READONLY_ILIST);

            // This runs after ImportVariableGroups so the provider can resolve the groups just
            // saved. The expression is attached to a new project subject set expression, which is
            // then stored.
            VariableExpression variableExpression = importer.CreatProjectVariableGroupSetExpression(variableGroupAliasProvider, studyNode);

            VariableGroupSetExpression variableGroupSetExpression =
                VariableGroupSetExpression.CreateProjectSubjectGroupSetExpression(userId, customerId, project.ProjectId.Value);

            variableGroupSetExpression.VariableExpression = variableExpression;

            ProjectManager.UpdateProjectSubjectExpression(variableGroupSetExpression, false);
        }
    }
}
