/*
 * Editable report template that tracks its own changes: each setter sets _isModified only when the
 * value really changes, and IsModified also reports true when the page layout says it was
 * modified. From Script and Template, together with CustomerId and ProjectId, it lazily builds a
 * ReportTemplateExecutableContent. It then builds ReportTemplateReferences from that content's
 * alias provider and its header, body and footer expressions. Setting Script or a different
 * Template drops both cached objects, so the next read rebuilds them. IsInsert is true for a
 * modified template whose Id EntityIdManager does not recognize as persisted.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Business.Pdf;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;

#endregion

namespace CymeVik.Business.Reports {
    public class ReportTemplate {
        private bool _availableToSubjects;
        private string _description;
        private ReportTemplateExecutableContent _executableTemplate;
        private bool _isModified;
        private DateTime? _lastUpdateDate;
        private string _name;
        private int _projectId;
        private string _script;
        private int _subjectReportTemplateId;
        private ReportTemplateContent _template;
        private ReportTemplateReferences _references;


        /// <summary>
        /// Reset must clear both flags, because this getter ORs the template's own flag with the
        /// layout's.
        /// </summary>
        public bool IsModified {
            get { return _isModified || _layout.IsModified; }
            set { _isModified = value; }
        }

        public bool IsInsert { get { return IsModified && !EntityIdManager.IsIdForPersistedEntity(_subjectReportTemplateId); } }

        public bool AvailableToSubjects {
            get { return _availableToSubjects; }
            set {
                if (_availableToSubjects != value) {
                    _isModified = true;
                    _availableToSubjects = value;
                }
            }
        }

        public int CustomerId { get; set; }

        public string Description {
            get { return _description; }
            set {
                // Null or empty becomes null and other text is trimmed; whitespace-only text such
                // as "  " trims to an empty string rather than null.
                value = string.IsNullOrEmpty(value) ? null : value.Trim();
                if (_description != value) {
                    _isModified = true;
                    _description = value;
                }
            }
        }

        /// <summary>
        /// Starts as a new PageLayout so that IsModified and Reset can read the layout flag on a
        /// template that never had a layout assigned.
        /// </summary>
        private PageLayout _layout = new PageLayout();

        /// <summary>
        /// Built lazily from the current Script and Template; the setters of both clear it, so it
        /// is rebuilt after either changes.
        /// </summary>
        public ReportTemplateExecutableContent ExecutableTemplate {
            get {
                return _executableTemplate
                       ?? (_executableTemplate
                           = new ReportTemplateExecutableContent(CustomerId, ProjectId, Script, Template));
            }
            set { _executableTemplate = value; }
        }

        public int Id {
            get { return _subjectReportTemplateId; }
            set {
                if (_subjectReportTemplateId != value) {
                    _isModified = true;
                    _subjectReportTemplateId = value;
                }
            }
        }

        public DateTime? LastUpdateDate {
            get { return _lastUpdateDate; }
            set {
                if (_lastUpdateDate != value) {
                    _isModified = true;
                    _lastUpdateDate = value;
                }
            }
        }

        public PageLayout Layout {
            get { return _layout; }
            set {
                if (!_layout.Equals(value)) {
                    _isModified = true;
                    _layout = value;
                }
            }
        }

        public string Name {
            get { return _name; }
            set {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();
                if (_name != value) {
                    _isModified = true;
                    _name = value;
                }
            }
        }

        public int ProjectId {
            get { return _projectId; }
            set {
                if (_projectId != value) {
                    _isModified = true;
                    _projectId = value;
                }
            }
        }

        /// <summary>
        /// Reading this builds ExecutableTemplate first if needed, since the references come from
        /// its alias provider and expressions.
        /// </summary>
        internal ReportTemplateReferences References {
            get {
                if (_references == null) {
                    _references = new ReportTemplateReferences(ExecutableTemplate.AliasProvider,
                        ExecutableTemplate.HeaderExpression, ExecutableTemplate.BodyExpression, ExecutableTemplate.FooterExpression);
                }
                return _references;
            }
            private set { _references = value; }
        }

        public string Script {
            get { return _script; }
            set {
                // Only empty becomes null; unlike Name and Description, the script is not trimmed,
                // so surrounding whitespace counts as a change.
                value = string.IsNullOrEmpty(value) ? null : value;
                if (_script != value) {
                    _isModified = true;
                    _script = value;
                    // Both caches are dropped together because References is built from
                    // ExecutableTemplate; keeping either one would serve content from the old
                    // script.
                    ExecutableTemplate = null;
                    References = null;
                }
            }
        }

        public ReportTemplateContent Template {
            get { return _template; }
            set {
                // A template with no prior content is always treated as changed, even when the new
                // value is null; the value is stored whichever branch runs.
                if (_template == null || !_template.Equals(value)) {
                    ExecutableTemplate = null;
                    References = null;
                    IsModified = true;
                }
                _template = value;
            }
        }

        public ReportType Type { get; set; }

        public bool HasEncounterCollection {
            get {
                // Because && binds tighter than ||, this is true when any reference alias exists,
                // or when Script or Template.Body holds ENCOUNTERS as a whole word: "ENCOUNTERS.x"
                // matches, "MYENCOUNTERS" does not. References is read first, so the executable
                // content gets built on any call where it is not yet cached.
                return References.ReferenceAliases.Any() ||
                       Script != null && Regex.IsMatch(Script, @"\bENCOUNTERS\b") || Template != null &&
                       Template.Body != null && Regex.IsMatch(Template.Body, @"\bENCOUNTERS\b");
            }
        }

        public ReportTemplate() {}

        /// <summary>
        /// Values go through the setters, so the new template ends up marked modified (on a fresh
        /// object the Template setter always marks it). Script is set before Template, and each
        /// clears the caches.
        /// </summary>
        public ReportTemplate(int id, ReportType type, string name, string description, PageLayout layout,
            string script, ReportTemplateContent template) {
            Id = id;
            Type = type;
            Name = name;
            Description = description;
            Layout = layout;
            Script = script;
            Template = template;
        }

        /// <summary>
        /// Id and LastUpdateDate are not copied, so the copy is new and is inserted when
        /// saved. Template.Copy throws if Template is null.
        /// </summary>
        public ReportTemplate Copy() {
            return new ReportTemplate {
                CustomerId = CustomerId,
                ProjectId = ProjectId,
                Type = Type,
                AvailableToSubjects = AvailableToSubjects,
                Description = Description,
                Name = Name,
                Layout = Layout.Copy(),
                Script = Script,
                Template = Template.Copy()
            };
        }

        /// <summary>
        /// Reads the field directly so callers can test the cache without triggering the lazy build
        /// in ExecutableTemplate.
        /// </summary>
        public bool IsExecutableTemplateNull() { return _executableTemplate == null; }

        public void Reset() {
            _isModified = false;
            Layout.IsModified = false;
        }

        /// <summary>
        /// Creates a new validator with ReportUtils.SubjectReportServerScripts on each call and
        /// returns the list that validator produces for this template.
        /// </summary>
        public List<CymeVikError> Validate() {
            var validator = new ReportTemplateValidator(ReportUtils.SubjectReportServerScripts);
            return validator.Validate(this);
        }
    }
}
