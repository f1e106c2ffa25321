/*
 * Turns an exported project XML document into an unsaved Project and, in a second step, into saved
 * variable groups. Import upgrades the document to the current format, keeps the /doc/project
 * element, and reads features, subject identification settings, email templates and global CSS and
 * script from it. It then applies the name and license overrides. CreateVariableGroups reuses that
 * kept element, so it works only after Import on the same instance, and it needs the id of the
 * project once it exists. Attribute reads go through IDataStore, where each read can name the
 * value to use when the attribute is absent.
 */
using System;
using System.Xml;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Core.ImportExportVersioning;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Managers;

namespace CymeVik.Business.Imports.ProjectImport
{
	public class ProjectImporterOptions
	{
		public Boolean CreateSites
		{ get; set; }
		public Boolean CreateUsers
		{ get; set; }

		public Boolean CreateMedications
		{ get; set; }

		public Boolean CreateUniversalProjectVariableGroups
		{ get; set; }
		public Boolean CreateUniversalSubjectVariableGroups
		{ get; set; }

		/// <summary>
		/// If null or empty, Import keeps whatever the Project constructor set. Otherwise this
		/// replaces it after the XML has been read.
		/// </summary>
		public string ProjectName
		{ get; set; }

		/// <summary>
		/// Same rule as ProjectName: only a non-empty value overrides.
		/// </summary>
		public string LicenseKey
		{ get; set; }
	}

	#region Extensions

	/// <summary>
	/// Adapts one XmlElement to IDataStore by handing each attribute read to XmlUtils.GetAttr.
	/// </summary>
	internal class XmlElementDataStore : IDataStore
	{
		private readonly XmlElement _element;

		public XmlElementDataStore(XmlElement element)
		{
			_element = element;
		}

		public T GetAttribute<T>(string name)
		{
			return XmlUtils.GetAttr<T>(_element, name);
		}

		public T GetAttribute<T>(string name, T defaultValue)
		{
			return XmlUtils.GetAttr<T>(_element, name, defaultValue);
		}
	}

	public static class DataStoreExtensions
	{
		/// <summary>
		/// Converts the node with XmlUtils.ToElement before wrapping it, so callers can pass the
		/// XmlNode returned by SelectSingleNode.
		/// </summary>
		public static IDataStore ToDataStore(this XmlNode node)
		{
			return new XmlElementDataStore(XmlUtils.ToElement(node));
		}
	}

	#endregion

	/// <summary>
	/// Base for importers that stamp new entities with the importing customer and user; both ids
	/// are fixed at construction.
	/// </summary>
	public class EntityImporter
	{
		private readonly Int32 _customerId;
		private readonly Int32 _userId;

		protected Int32 CustomerId
		{ get { return _customerId; } }
		protected Int32 UserId
		{ get { return _userId; } }

		public EntityImporter(Int32 customerId, Int32 userId)
		{
			_customerId = customerId;
			_userId = userId;
		}
	}

	/// <summary>
	/// Builds VariableGroup and Variable objects from XML elements for one project. An instance
	/// keeps a running display order, so groups created through it are numbered in sequence across
	/// calls.
	/// </summary>
	public class VariableGroupImporter : EntityImporter
	{
		private readonly int? _projectId;
		private readonly bool _projectUsesVersioning;
		private int _currentDisplayOrder = 0;

		public VariableGroupImporter(Int32 customerId, Int32 userId, Int32? projectId, Boolean projectUsesVersioning)
			: base(customerId, userId)
		{
			_projectId = projectId;
			_projectUsesVersioning = projectUsesVersioning;

		}

		public VariableGroup CreateVariableGroup(VariableGroupCategory catgeory, IDataStore dataStore)
		{
			// Most attribute reads below fall back to the value the VariableGroup constructor set,
			// so a missing attribute leaves that default in place.
			var variableGroup = new VariableGroup(UserId, CustomerId, _projectId, _projectUsesVersioning, catgeory);
			variableGroup.DisplayOrder = GetNextDisplayOrder(dataStore);
			variableGroup.VariableGroupName = dataStore.GetAttribute("name", variableGroup.VariableGroupName);
			variableGroup.Description = dataStore.GetAttribute("description", variableGroup.Description);
			variableGroup.IsNameDisplayed = dataStore.GetAttribute("displayName", variableGroup.IsNameDisplayed);
			variableGroup.HasPageBreakBefore = dataStore.GetAttribute("pageBreakBefore", variableGroup.HasPageBreakBefore);
			variableGroup.AllowDoubleDataEntry = dataStore.GetAttribute("allowDoubleDataEntry", variableGroup.AllowDoubleDataEntry);
			variableGroup.AllowOtherProjectsToCopy = dataStore.GetAttribute("allowOtherProjectsToCopy", variableGroup.AllowOtherProjectsToCopy);
			variableGroup.AllowSubjectsToEnterData = dataStore.GetAttribute("allowSubjectsToEnterData", variableGroup.AllowSubjectsToEnterData);
			variableGroup.IsActive = dataStore.GetAttribute("active", variableGroup.IsActive);
			variableGroup.IsElectronicSignatureRequired = dataStore.GetAttribute("electronicSignatureRequired", variableGroup.IsElectronicSignatureRequired);
			variableGroup.IsPublished = dataStore.GetAttribute("published", variableGroup.IsPublished);
			variableGroup.CssClass = dataStore.GetAttribute("cssClass", variableGroup.CssClass);
			variableGroup.DefaultAnswerWidth = dataStore.GetAttribute("defaultAnswerWidth", variableGroup.DefaultAnswerWidth);
			variableGroup.DefaultPromptWidth = dataStore.GetAttribute("defaultPromptWidth", variableGroup.DefaultPromptWidth);
			// These two use the overload without a fallback, so they do not keep the constructor's
			// value when the attribute is missing.
			variableGroup.DefaultLeftColumnWidth = dataStore.GetAttribute<Int32?>("defaultLeftColumnWidth");
			variableGroup.DefaultRightColumnWidth = dataStore.GetAttribute<Int32?>("defaultRightColumnWidth");
			variableGroup.DisplayRequiredFieldIndicators = dataStore.GetAttribute("displayRequiredFieldIndicators", variableGroup.DisplayRequiredFieldIndicators);
			variableGroup.DisplayVariableNumbers = dataStore.GetAttribute("displayVariableNumbers", variableGroup.DisplayVariableNumbers);
			return variableGroup;
		}

		/// <summary>
		/// An absent or zero displayOrder takes the number after the last one returned. An explicit
		/// value is used as given and becomes the new base. Example: attributes missing, missing,
		/// 5, missing yield 1, 2, 5, 6.
		/// </summary>
		private int GetNextDisplayOrder(IDataStore dataStore)
		{
			int displayOrder = dataStore.GetAttribute("displayOrder", 0);
			if (displayOrder == 0)
			{
				_currentDisplayOrder += 1;
				displayOrder = _currentDisplayOrder;
			}
			else
			{
				_currentDisplayOrder = displayOrder;
			}

			return displayOrder;
		}

		public Variable AddVariable(VariableGroup variableGroup, IDataStore dataStore)
		{
			var variable = variableGroup.CreateNewVariable();

			// Variables share no running counter, so a missing displayOrder becomes 1.
			variable.DisplayOrder = dataStore.GetAttribute("displayOrder", 1);
			// name, description, answerSuffix and cssClass fall back to empty strings, and
			// allowDoubleDataEntry and active to fixed values, rather than to the variable's own
			// defaults.
			variable.VariableName = dataStore.GetAttribute("name", "");
			variable.Description = dataStore.GetAttribute("description", "");
			variable.DataExportName = dataStore.GetAttribute("code", variable.DataExportName);
			variable.AnswerControlSuffix = dataStore.GetAttribute("answerSuffix", "");
			variable.AllowDoubleDataEntry = dataStore.GetAttribute("allowDoubleDataEntry", false);
			variable.IsActive = dataStore.GetAttribute("active", true);
			variable.CssClass = dataStore.GetAttribute("cssClass", "");
			// The type is read as an integer, with the current type's IntValue as the fallback,
			// and VariableType.GetByInt maps the number back to a type.
			variable.VariableType = VariableType.GetByInt(dataStore.GetAttribute("type", variable.VariableType.IntValue));
			variable.DefaultValue = dataStore.GetAttribute("default", variable.DefaultValue);
			variable.RequiredType = dataStore.GetAttribute("required", variable.RequiredType);
			variable.IsExportable = dataStore.GetAttribute("exportable", variable.IsExportable);
			variable.IsDeathDate = dataStore.GetAttribute("deathDate", variable.IsDeathDate);
			variable.IncludeMissingValuesForExpression = dataStore.GetAttribute("includeMissingValuesForExpression", variable.IncludeMissingValuesForExpression);
			variable.DisplayRequiredFieldIndicator = dataStore.GetAttribute("displayRequiredFieldIndicator", variable.DisplayRequiredFieldIndicator);
			variable.IndentLevel = dataStore.GetAttribute("indentLevel", variable.IndentLevel);
			// The "numbered" attribute is inverted into NotNumbered.
			variable.NotNumbered = !dataStore.GetAttribute("numbered", !variable.NotNumbered);
			variable.NumberOfTextLines = dataStore.GetAttribute<Int32?>("numberOfTextLines", variable.NumberOfTextLines);
			variable.PromptWidth = dataStore.GetAttribute<Int32?>("promptWidth", variable.PromptWidth);
			variable.AnswerWidth = dataStore.GetAttribute<Int32?>("answerWidth", variable.AnswerWidth);
			variable.LeftColumnWidth = dataStore.GetAttribute<Int32?>("leftColumnWidth", variable.LeftColumnWidth);
			variable.RightColumnWidth = dataStore.GetAttribute<Int32?>("rightColumnWidth", variable.RightColumnWidth);
			variable.OwnedBy = dataStore.GetAttribute("ownedBy", variable.OwnedBy);

			// Both are nullable, so an absent attribute keeps whatever the variable already held,
			// which may be null.
			variable.Version = dataStore.GetAttribute<Double?>("version", variable.Version);
			variable.PublicId = dataStore.GetAttribute<Int64?>("publicId", variable.PublicId);

			return variable;
		}
	}

	public class ProjectImporter : EntityImporter
	{
		private readonly XmlDocument _document;

		public List<ValidationMessage> Errors
		{ get { return _errors; } }

		/// <summary>
		/// Set by Import to the /doc/project element; every Read method and CreateVariableGroups
		/// read from it.
		/// </summary>
		private XmlElement ProjectNode
		{ get; set; }

		private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();

		public ProjectImporter(Int32 customerId, Int32 userId, XmlDocument document)
			: base(customerId, userId)
		{
			_document = document;
		}

		public Project Import(ProjectImporterOptions options)
		{
			// Runs first so the paths below are read against the current format.
			ProjectUpgrader.UpgradeToCurrentVersion(_document);

			if (!HandlePrerequisites(options))
			{
				return null;
			}

			ProjectNode = _document.SelectSingleNode("/doc/project").ToElement();
			var project = new Project(UserId, CustomerId);

			// These three read from ProjectNode, so it must be set before them.
			ReadFeatures(project);
			ReadIdentifyingSubjects(project);
			ReadEmailTemplates(project);

			var jsCodeElement = ProjectNode.SelectSingleNode("globalCode").ToElement();
			// Both css and javascript children must exist, because SelectSingleNode returns null
			// for a missing node and reading InnerText from null throws.
			project.DataEntryCss = jsCodeElement.SelectSingleNode("css").InnerText;
			project.DataEntryScript = jsCodeElement.SelectSingleNode("javascript").InnerText;

			// Options are applied last, so they override anything read from the document.
			if (!string.IsNullOrEmpty(options.ProjectName))
			{
				project.ProjectName = options.ProjectName;
			}
			if (!string.IsNullOrEmpty(options.LicenseKey))
			{
				project.LicenseKey = options.LicenseKey;
			}
	
			return project;
		}

		/// <summary>
		/// Call only after Import has set ProjectNode. All groups are built before any is saved:
		/// subject first, then project, then encounter. One importer serves all three, so display
		/// order without explicit values runs on across categories; two subject groups and one
		/// project group are numbered 1, 2, 3.
		/// </summary>
		public void CreateVariableGroups(int projectId, Boolean projectUsesVersioning)
		{
			var subjectVariableGroupNodes = ProjectNode.SelectNodes("variableGroups/subject/variableGroup");
			var projectVariableGroupNodes = ProjectNode.SelectNodes("variableGroups/project/variableGroup");
			var encounterVariableGroupNodes = ProjectNode.SelectNodes("variableGroups/encounter/variableGroup");

			var variableGroupImporter = new VariableGroupImporter(CustomerId, UserId, projectId, projectUsesVersioning);
			IList<VariableGroup> groups = new List<VariableGroup>();
			foreach (XmlElement variableGroupNode in subjectVariableGroupNodes)
			{
				groups.Add(variableGroupImporter.CreateVariableGroup(VariableGroupCategory.SUBJECT, variableGroupNode.ToDataStore()));
			}
			foreach (XmlElement variableGroupNode in projectVariableGroupNodes)
			{
				groups.Add(variableGroupImporter.CreateVariableGroup(VariableGroupCategory.PROJECT, variableGroupNode.ToDataStore()));
			}
			foreach (XmlElement variableGroupNode in encounterVariableGroupNodes)
			{
				groups.Add(variableGroupImporter.CreateVariableGroup(VariableGroupCategory.ENCOUNTER, variableGroupNode.ToDataStore()));
			}
			foreach (VariableGroup variableGroup in groups)
			{
				Variables.VariableGroupManager.UpdateData(variableGroup, VariableGroupRequirednessChanges.None);
			}
		}

		private Boolean HandlePrerequisites(ProjectImporterOptions options)
		{
			return true;
		}

		/// <summary>
		/// The to, from and subject values come from attributes of each element, with defaults made
		/// of %Token% placeholders; the body is the element's text content.
		/// </summary>
		private void ReadEmailTemplates(Project project)
		{
			var welcomeEmailElement = ProjectNode.SelectSingleNode("emailTemplates/welcome").ToElement();
			var subjectNotificationEmailElement = ProjectNode.SelectSingleNode("emailTemplates/notification").ToElement();

			project.SubjectWelcomeEmailTo = welcomeEmailElement.ToDataStore().GetAttribute("to", "(%FirstName% %LastName%) %EmailAddress%");
			project.SubjectWelcomeEmailFrom = welcomeEmailElement.ToDataStore().GetAttribute("from", "(Study Coordinator) studyCoordinator@mydomain.com");
			project.SubjectWelcomeEmailSubject = welcomeEmailElement.ToDataStore().GetAttribute("subject", "Welcome to the %ProjectNameForSubjects% project.");
			project.SubjectWelcomeEmailBody = welcomeEmailElement.InnerText;

			project.SubjectNotificationEmailTo = subjectNotificationEmailElement.ToDataStore().GetAttribute("to", "(%FirstName% %LastName%) %EmailAddress%");
			project.SubjectNotificationEmailFrom = subjectNotificationEmailElement.ToDataStore().GetAttribute("from", "(Study Coordinator) studyCoordinator@mydomain.com");
			project.SubjectNotificationEmailSubject = subjectNotificationEmailElement.ToDataStore().GetAttribute("subject", "Welcome to the %ProjectNameForSubjects% project.");
			project.SubjectNotificationEmailBody = subjectNotificationEmailElement.InnerText;
		}

		/// <summary>
		/// Every feature flag defaults to false when its attribute is missing, and the
		/// subject-facing name defaults to an empty string.
		/// </summary>
		private void ReadFeatures(Project project)
		{
			var featuresElement = ProjectNode.SelectSingleNode("features").ToElement().ToDataStore();

			project.IsAdverseEventInfoShown = featuresElement.GetAttribute("adverseEvents", false);
			project.UseElectronicSignatures = featuresElement.GetAttribute("electronicSignatures", false);
			project.UseChangeReason = featuresElement.GetAttribute("changeReason", false);
			project.AllowDoubleDataEntry = featuresElement.GetAttribute("doubleDataEntry", false);
			project.IsMedicationInfoShown = featuresElement.GetAttribute("medications", false);
			project.AreSubjectsScreened = featuresElement.GetAttribute("screening", false);
			project.AllowSubjectsToLogin = featuresElement.GetAttribute("subjectLogin", false);
			project.AllowSubjectsAccessToFormHistory = featuresElement.GetAttribute("allowSubjectsToViewHistory", false);
			project.AllowSubjectsToEditPastForms = featuresElement.GetAttribute("allowSubjectsToEditPastForms", false);
			project.AllowSubjectsToTurnOffNotifications = featuresElement.GetAttribute("allowSubjectsToDisableNotificaitons", false);
			project.NameForSubjectDataEntry = featuresElement.GetAttribute("nameForSubjectDataEntry", "");

			project.UseVersioning = featuresElement.GetAttribute("useVersioning", false);
			// Randomization is read from its own element, next to features, and its enabled
			// attribute sets UseRandomization.
			var random = ProjectNode.SelectSingleNode("randomization").ToElement().ToDataStore();
			if (random != null)
			{
				project.UseRandomization = random.GetAttribute("enabled", false);
			}
		}

		/// <summary>
		/// Reads the three children of identifyingSubjects. Everything defaults to off or empty
		/// except show, so subject names are displayed unless the XML says otherwise.
		/// </summary>
		private void ReadIdentifyingSubjects(Project project)
		{
			var identifyingSubjectsElement = ProjectNode.SelectSingleNode("identifyingSubjects").ToElement();

			var referenceIdElement = identifyingSubjectsElement.SelectSingleNode("referenceId").ToElement().ToDataStore();
			var projectIdElement = identifyingSubjectsElement.SelectSingleNode("projectId").ToElement().ToDataStore();
			var subjectNameElement = identifyingSubjectsElement.SelectSingleNode("subjectName").ToElement().ToDataStore();

			project.IsReferenceIdExportAllowed = referenceIdElement.GetAttribute("allowExport", false);

			project.UseProjectSpecificId = projectIdElement.GetAttribute("enabled", false);
			project.IsProjectSpecificIdExportAllowed = projectIdElement.GetAttribute("allowExport", false);
			project.IsProjectSpecificIdEditAllowed = projectIdElement.GetAttribute("allowEditing", false);
			project.IsSubjectSequenceBySite = projectIdElement.GetAttribute("sequenceBySite", false);
			project.ProjectSpecificIdTemplate = projectIdElement.GetAttribute("template", "");

			project.IsSubjectNameShown = subjectNameElement.GetAttribute("show", true);
			project.IsSubjectNameExportAllowed = subjectNameElement.GetAttribute("allowExport", false);
		}
	}
}
