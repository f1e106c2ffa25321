/*
 * Holds a report template's editable fields and tracks whether any of them changed. Each setter
 * compares the new value with the stored one and marks the template modified only on a real
 * change, so setting the same value twice leaves it clean. Name and Description are trimmed and
 * Script is kept as written, with an empty or null value stored as null. The executable form and
 * the references derived from it are built lazily and cached; changing Script or Template drops
 * both caches so the next read rebuilds them from the new text. Reset clears the modified state
 * before tracking starts again.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Business.Core;
using CymeVik.Business.Pdf;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Reports
{
	public class ReportTemplate
	{
		private bool _availableToSubjects;
		private string _description;
		/// <summary>
		/// Lazily built cache; see ExecutableTemplate.
		/// </summary>
		private ReportTemplateExecutableContent _executableTemplate;
		private bool _isModified;
		private System.DateTime? _lastUpdateDate;
		private string _name;
		private int _projectId;
		private string _script;
		private int _subjectReportTemplateId;
		private ReportTemplateContent _template;
		/// <summary>
		/// Starts non-null so the Layout setter and IsModified can call into it before any layout
		/// is assigned.
		/// </summary>
		private PageLayout _layout = new PageLayout();
		/// <summary>
		/// Lazily built from the executable template and dropped whenever that cache is dropped.
		/// </summary>
		private ReportTemplateReferences _references;

		public bool IsModified
		{
			// The layout keeps its own flag, so a layout edit counts as a change here; the setter
			// writes only the template's own flag, which is why Reset clears both.
			get { return _isModified || _layout.IsModified; }
			set { _isModified = value; }
		}

		public bool IsInsert
		{
			get {
				// A modified template whose id EntityIdManager does not recognise as persisted is
				// treated as a new row to insert rather than an update.
				return IsModified && !EntityIdManager.IsIdForPersistedEntity(_subjectReportTemplateId);
			}
		}

		public bool AvailableToSubjects
		{
			get { return _availableToSubjects; }
			set
			{
				if (_availableToSubjects != value)
				{
					_isModified = true;
					_availableToSubjects = value;
				}
			}
		}

		public int CustomerId { get; set; }

		public string Description
		{
			get { return _description; }
			set
			{
				// Null and "" become null and other text is trimmed, so "  Sales " is stored as
				// "Sales"; whitespace-only text trims to "" and is stored as an empty string, not
				// null.
				value = string.IsNullOrEmpty(value) ? null : value.Trim();
				if (_description != value)
				{
					_isModified = true;
					_description = value;
				}
			}
		}

		public ReportTemplateExecutableContent ExecutableTemplate
		{
			// Built once from the current customer, project, script and template. The Script and
			// Template setters clear it.
			get { return _executableTemplate ?? (_executableTemplate = new ReportTemplateExecutableContent(CustomerId, ProjectId, Script, Template)); }
			set
			{
				_executableTemplate = value;
			}
		}

		public int Id
		{
			get {
				return _subjectReportTemplateId;
			}
			set {
				if (_subjectReportTemplateId != value)
				{
					_isModified = true;
					_subjectReportTemplateId = value;
				}
			}
		}

		public System.DateTime? LastUpdateDate
		{
			get {
				return _lastUpdateDate;
			}
			set {
				if (_lastUpdateDate != value)
				{
					_isModified = true;
					_lastUpdateDate = value;
				}
			}
		}

		public PageLayout Layout
		{
			get {
				return _layout;
			}
			set {
				// Equality is checked on the current layout, and the new one is kept only when it
				// differs.
				if (!_layout.Equals(value))
				{
					_isModified = true;
					_layout = value;
				}
			}
		}

		public string Name
		{
			get {
				return _name;
			}
			set {
				value = string.IsNullOrEmpty(value) ? null : value.Trim();
				if (_name != value)
				{
					_isModified = true;
					_name = value;
				}
			}
		}

		public int ProjectId
		{
			get {
				return _projectId;
			}
			set {
				if (_projectId != value)
				{
					_isModified = true;
					_projectId = value;
				}
			}
		}

		internal ReportTemplateReferences References
		{
			get {
				if (_references == null)
				{
					// Reading this forces ExecutableTemplate to be built first, since the
					// references come from its alias provider and its header, body and footer
					// expressions.
					_references = new ReportTemplateReferences(
						ExecutableTemplate.AliasProvider, ExecutableTemplate.HeaderExpression, ExecutableTemplate.BodyExpression,
						ExecutableTemplate.FooterExpression);
				}
				return _references;
			}
			private set {
				_references = value;
			}
		}

		public string Script
		{
			get { return _script; }
			set
			{
				// Unlike Name, the script is not trimmed, so added whitespace counts as a change.
				value = string.IsNullOrEmpty(value) ? null : value;
				if (_script != value) 
				{
					_isModified = true;
					_script = value;
					// Both caches depend on the script, and References comes from the executable
					// template, so both are dropped and rebuilt on the next read.
					ExecutableTemplate = null;
					References = null;
				}
			}
		}

		public ReportTemplateContent Template
		{
			get { return _template; }
			set
			{
				// With no template yet, any assignment counts as a change, even null.
				if (_template == null || !_template.Equals(value))
				{
					ExecutableTemplate = null;
					References = null;
					IsModified = true;
				}
				// The assignment happens even when the content is equal, so an equal but separate
				// instance replaces the stored one without marking a change.
				_template = value;
			}
		}

		public ReportType Type { get; set; }

		public bool HasEncounterCollection {
			get {
				// True if the references hold any alias, or if the script or the template body
				// contains ENCOUNTERS as a whole, case-sensitive word; "ENCOUNTERS" matches, but
				// "MYENCOUNTERS" and "ENCOUNTERS_1" do not. The header and footer are not scanned,
				// and reading References builds the executable template.
				return References.ReferenceAliases.Count > 0 || 
				       Script != null && Regex.IsMatch(Script, @"\bENCOUNTERS\b") ||
				       Template != null && Template.Body != null && Regex.IsMatch(Template.Body, @"\bENCOUNTERS\b");
			}
		}

		public ReportTemplate()
		{
		}

		public ReportTemplate(int id, ReportType type, string name, string description, PageLayout layout, string script, ReportTemplateContent template)
		{
			// Going through the setters normalises the text and marks the template modified for
			// any value that differs from its default.
			Id = id;
			Type = type;
			Name = name;
			Description = description;
			Layout = layout;
			Script = script;
			Template = template;
		}

		public ReportTemplate Copy()
		{
			// Id and LastUpdateDate keep their defaults on the copy. Layout and Template are
			// deep-copied through their own Copy methods, so Template must be non-null here.
			var copy = new ReportTemplate();
			copy.CustomerId = CustomerId;
			copy.ProjectId = ProjectId;
			copy.Type = Type;
			copy.AvailableToSubjects = AvailableToSubjects;
			copy.Description = Description;
			copy.Name = Name;
			copy.Layout = Layout.Copy();
			copy.Script = Script;
			copy.Template = Template.Copy();
			return copy;
		}

		public bool IsExecutableTemplateNull()
		{
			// Lets callers check the cache without triggering the lazy build in
			// ExecutableTemplate.
			return _executableTemplate == null;
		}

		public void Reset()
		{
			_isModified = false;
			Layout.IsModified = false;
		}

		public List<CymeVikError> Validate()
		{
			// A new validator is built on each call with the subject report server scripts, and
			// its list of errors is returned as is.
			var validator =
				new ReportTemplateValidator(ReportUtils.SubjectReportServerScripts);

			return validator.Validate(this);
		}
	}
}
