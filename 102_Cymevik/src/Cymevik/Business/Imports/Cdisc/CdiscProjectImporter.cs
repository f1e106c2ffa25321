/*
 * Rebuilds a Project from a Study element written by CdiscProjectExporter. The name comes from
 * GlobalVariables/StudyName, and every setting comes from MetaDataVersion/ProtocolExt. Subject
 * variables are matched by DataExportName against existing variables, not created. Names that
 * match nothing are recorded in Errors and skipped, so callers check Errors after CreateProject to
 * know whether every variable was assigned. The project-level expression is read by a separate
 * call, CreatProjectVariableGroupSetExpression, which takes a VariableAliasProvider from the
 * caller.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscProjectImporter : CdiscBase
    {
        #region Fields (3)

        private readonly int _customerId;
        private readonly int _userId;
        /// <summary>
        /// Holds one VariableNotFound message for each unmatched DataExportName. This class only
        /// adds to the list, so messages from several CreateProject calls on one instance
        /// accumulate.
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();

        #endregion Fields

        #region Properties (1)

        public List<ValidationMessage> Errors
        {
            get { return _errors; }
        }

        #endregion Properties

        #region Constructors (1)

        public CdiscProjectImporter(XmlDocument document, int customerId, int userId)
            : base(document)
        {
            _customerId = customerId;
            _userId = userId;
        }

        #endregion Constructors

        #region Methods (3)

        public Project CreateProject(XmlElement study)
        {
            // The new project takes the user and customer ids given at construction; nothing in
            // the file sets them.
            Project project = new Project(_userId, _customerId);

            // GlobalVariables and MetaDataVersion are looked up as direct children of the Study,
            // matching where CdiscProjectExporter.CreateStudy puts them.
            XmlElement globalVariables = (XmlElement)study.SelectSingleNode("GlobalVariables");
            project.ProjectName = GetNodeTextString(globalVariables, "StudyName");

            XmlElement metaDataVersion = (XmlElement)study.SelectSingleNode("MetaDataVersion");

            PopulateExtentions(project, metaDataVersion);

            return project;
        }
        
        /// <summary>
        /// Constructs a VariableExpression on every call, even when ProtocolExt has no Expression
        /// element, using the Project category name as the prefix.
        /// </summary>
        public VariableExpression CreatProjectVariableGroupSetExpression(VariableAliasProvider provider, XmlElement study)
        {
            XmlElement metaDataVersion = (XmlElement)study.SelectSingleNode("MetaDataVersion");
            XmlElement elm = (XmlElement)metaDataVersion.SelectSingleNode("ProtocolExt");
            string expression = GetNodeTextString(elm, "Expression");
            string udFunctions = GetNodeTextString(elm, "UserDefinedFunctions");
            return new VariableExpression(provider, VariableGroupCategory.Project.ToString(), expression, udFunctions);
        }

        private void PopulateExtentions(Project project, XmlElement metaDataVersion)
        {
            XmlElement elm = (XmlElement)metaDataVersion.SelectSingleNode("ProtocolExt");
            // Defaults for missing attributes differ: the first five flags default to true and all
            // later flags default to false, so a file without them yields a project that shows and
            // exports ids and subject names.
            project.IsReferenceIdExportAllowed = GetNodeAttributeBoolean(elm, "IsReferenceIdExportAllowed", true);
            project.UseProjectSpecificId = GetNodeAttributeBoolean(elm, "UseProjectSpecificId", true);
            project.IsProjectSpecificIdExportAllowed = GetNodeAttributeBoolean(elm, "IsProjectSpecificIdExportAllowed", true);
            project.IsSubjectNameShown = GetNodeAttributeBoolean(elm, "IsSubjectNameShown", true);
            project.IsSubjectNameExportAllowed = GetNodeAttributeBoolean(elm, "IsSubjectNameExportAllowed", true);
            project.IsAdverseEventInfoShown = GetNodeAttributeBoolean(elm, "IsAdverseEventInfoShown", false);
            project.UseChangeReason = GetNodeAttributeBoolean(elm, "UseChangeReason", false);
            project.AllowDoubleDataEntry = GetNodeAttributeBoolean(elm, "AllowDoubleDataEntry", false);
            project.UseElectronicSignatures = GetNodeAttributeBoolean(elm, "UseElectronicSignatures", false);
            project.IsMedicationInfoShown = GetNodeAttributeBoolean(elm, "IsMedicationInfoShown", false);
            project.UseRandomization = GetNodeAttributeBoolean(elm, "UseRandomization", false);
            project.AreSubjectsScreened = GetNodeAttributeBoolean(elm, "AreSubjectsScreened", false);
            project.AllowSubjectsToLogin = GetNodeAttributeBoolean(elm, "AllowSubjectsToLogin", false);
            project.AllowSubjectsAccessToFormHistory = GetNodeAttributeBoolean(elm, "AllowSubjectsAccessToFormHistory", false);
            project.AllowSubjectsToEditPastForms = GetNodeAttributeBoolean(elm, "AllowSubjectsToEditPastForms", false);
            project.AllowSubjectsToTurnOffNotifications = GetNodeAttributeBoolean(elm, "AllowSubjectsToTurnOffNotifications", false);
            project.NameForSubjectDataEntry = GetNodeAttributeString(elm, "NameForSubjectDataEntry");
            project.UseVersioning = GetNodeAttributeBoolean(elm, "UseVersioning", false);

            project.DataEntryCss = GetNodeTextString(elm, "DataEntryCss");
            project.DataEntryScript = GetNodeTextString(elm, "DataEntryScript");
            // The exporters write the notification settings first and the welcome settings second,
            // under the same element names, so the welcome settings are read from the last ones.
            project.SubjectWelcomeEmailBody = GetNodeTextString(elm, "SubjectNotificationBody[last()]");
            project.SubjectWelcomeEmailFrom = GetNodeTextString(elm, "SubjectNotificationFrom[last()]");
            project.SubjectWelcomeEmailSubject = GetNodeTextString(elm, "SubjectNotificationSubject[last()]");
            project.SubjectWelcomeEmailTo = GetNodeTextString(elm, "SubjectNotificationTo[last()]");
            project.SubjectNotificationEmailBody = GetNodeTextString(elm, "SubjectNotificationBody");
            project.SubjectNotificationEmailFrom = GetNodeTextString(elm, "SubjectNotificationFrom");
            project.SubjectNotificationEmailSubject = GetNodeTextString(elm, "SubjectNotificationSubject");
            project.SubjectNotificationEmailTo = GetNodeTextString(elm, "SubjectNotificationTo");

            // Each AssignedUniversalVariable is resolved through VariableManager by its
            // DataExportName attribute. A null result adds an error and the loop continues, so one
            // missing variable does not stop the others from being assigned.
            XmlNodeList assignedUniversalVariableList = elm.SelectNodes("AssignedUniversalVariable");
            foreach (XmlElement assignedUniversalVariable in assignedUniversalVariableList)
            {
                string dataExportName = GetNodeAttributeString(assignedUniversalVariable, "DataExportName");
                var variable = VariableManager.SelectCurrentVariableByDataExportName(_userId, _customerId, null, dataExportName, true, false, false);
                if (variable == null)
                {
                    ValidationMessage validationMessage = new ValidationMessage("VariableNotFound", dataExportName);
                    Errors.Add(validationMessage);
                }
                else
                {
                    project.AddSubjectVariable(variable.VariableId);
                }
            }
        }

        #endregion Methods
    }
}
