/*
 * Represents one portal page as a LINQ to SQL entity mapped to dbo.PortalPage, and builds the
 * page's stored, consolidated output. A page's Title and Template contain functions that
 * PortalPageParser finds, and replacer objects handle each one.
 * UpdateReferencedPortalPageListAndAttributesAboutTemplate runs a lister pass to refresh the
 * feature flags and the child lists of resolved and broken page references. Consolidate then uses
 * those lists to merge include targets and every ancestor reached through ParentPortalPageId into
 * ConsolidatedTitle and ConsolidatedTemplate, so the reference lists must be current before it
 * runs. The child sets keep their foreign key in step with PortalPageId and queue removed, already
 * saved children in deleted lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Business.Services;
using CymeVik.Data.Core;

namespace CymeVik.Business.Portals
{
	/// <summary>
	/// Entity for one page row; the column and association attributes below tell LINQ to SQL how
	/// each property and child set maps to the table.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PortalPage")]
	public class PortalPage : global::CymeVik.Business.Core.PersistenceBase
	{
		
		private int _portalPageId;
		
		private int _portalId;
		
		private System.Nullable<int> _parentPortalPageId;
		
		private int _browserTypeId;
		
		private int _pageTypeId;
		
		private int _authenticationId;
		
		/// <summary>
		/// Stored on this row rather than read from the parent, so EffectiveAuthentication needs no
		/// parent lookup.
		/// </summary>
		private int _parentEffectiveAuthenticationId;
		
		private bool _allowUnverifiedUsers;
		
		private bool _hasDataEntryForm;
		
		private bool _hasEncounterVariableGroups;
		
		private bool _hasSubjectVariableGroups;
		
		private bool _isParent;
		
		private string _name;
		
		private string _code;
		
		private string _path;
		
		private string _description;
		
		private string _title;
		
		private string _template;

		/// <summary>
		/// Holds the title produced by Consolidate: this page's Title, or the nearest ancestor's
		/// when this one has none.
		/// </summary>
		private string _consolidatedTitle;

		/// <summary>
		/// Holds the template produced by Consolidate after include and parent-body substitution.
		/// </summary>
		private string _consolidatedTemplate;
		
		/// <summary>
		/// Resolved page references found in the template; handlers attached in the constructor
		/// keep their foreign key and deletion tracking in step.
		/// </summary>
		private global::System.Data.Linq.EntitySet<PortalPageReference> _portalPageReferenceList;

		/// <summary>
		/// Codes referenced by the template that matched no page in this portal when the references
		/// were last refreshed.
		/// </summary>
		private global::System.Data.Linq.EntitySet<PortalPageBrokenReference> _portalPageBrokenReferenceList;		

        /// <summary>
        /// Calculates the best page authentication option based on the page having authentication set
        /// and the parent page having effective authentication set.
        /// </summary>
        public PortalPageAuthentication EffectiveAuthentication
        {
            get
            {
                // Checks run in a fixed precedence, Required over ForceAnonymous over NotRequired
                // over None, taking the stronger of the page and parent values. For example, page
                // NotRequired with parent ForceAnonymous yields ForceAnonymous, and page Required
                // with parent ForceAnonymous yields Required.
                if (Authentication == PortalPageAuthentication.Required || ParentEffectiveAuthentication == PortalPageAuthentication.Required)
                {
                    return PortalPageAuthentication.Required;
                }
                if (Authentication == PortalPageAuthentication.ForceAnonymous || ParentEffectiveAuthentication == PortalPageAuthentication.ForceAnonymous)
                {
                    return PortalPageAuthentication.ForceAnonymous;
                }
                if (Authentication == PortalPageAuthentication.NotRequired || ParentEffectiveAuthentication == PortalPageAuthentication.NotRequired)
                {
                    return PortalPageAuthentication.NotRequired;
                }
                return PortalPageAuthentication.None;
            }
        }

        /// <summary>
        /// Gets or sets the page type directly (instead of going through PageTypeId)
        /// </summary>
        public PortalPageType PageType
        {
            get
            {
                // Any stored integer is cast without a range check, so an unknown id yields an
                // undefined enum value.
                return (PortalPageType)PageTypeId;
            }
            set
            {
                PageTypeId = (int)value;                
            }
        }

        /// <summary>
        /// Gets or sets the page authenticaiton option directly (instead of going through AuthenticationId)
        /// </summary>
        public PortalPageAuthentication Authentication
        {
            get
            {
                return (PortalPageAuthentication)AuthenticationId;
            }
            set
            {
                AuthenticationId = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the parent effective athentication directly (instead of going through ParentEffectiveAuthenticationId)
        /// </summary>
        public PortalPageAuthentication ParentEffectiveAuthentication
        {
            get
            {
                return (PortalPageAuthentication)ParentEffectiveAuthenticationId;
            }
            set
            {
                ParentEffectiveAuthenticationId = (int)value;
            }
        }

        /// <summary>
        /// Determines whether the current user should be forced anonymous when viewing this page.  This method
        /// does not check the user's anonymous status only the page to be viewed.
        /// </summary>        
        public bool ShouldForceAnonymous
        {
            get
            {
                // Login and SessionTimeout pages force anonymous whatever their authentication
                // setting; the parent's effective value is not consulted here.
                return Authentication == PortalPageAuthentication.ForceAnonymous || PageType == PortalPageType.Login || PageType == PortalPageType.SessionTimeout;
            }
        }

        /// <summary>
        /// Parses the template for functions and calls the processor for each function
        /// </summary>
        /// <param name="processor">The processor to receive functions calls from the parser</param>
        public void ProcessFunctions(PortalPageFunctionProcessor processor)
        {
            // Runs in the non-consolidated mode, so the processor only observes each function and
            // the page text is left as it is.
            ReplaceFunctions(processor, false);
        }

        /// <summary>
        /// Parses the title and template for functions and passes each function to the replacer
        /// </summary>
        /// <param name="processor">The replacer that handles each function</param>
        /// <param name="replaceConsolidated">Whether the consolidated title and template are replaced</param> 
        public void ReplaceFunctions(IPortalPageFunctionReplacer processor, bool replaceConsolidated = false)
        {
            if (replaceConsolidated)
            {
                // Consolidated mode writes the replaced text back, which changes the stored
                // consolidated columns.
                ConsolidatedTitle = ReplaceFunctions(processor, ConsolidatedTitle);
                ConsolidatedTemplate = ReplaceFunctions(processor, ConsolidatedTemplate);
            }
            else
            {
                // These results are not assigned, so Title and Template keep their text and the
                // pass serves only to hand every function to the processor.
                ReplaceFunctions(processor, Title);
                ReplaceFunctions(processor, Template);
            }
        }

        /// <summary>
        /// Gets a list of the Javascript tags, in order, that appear in the input.
        /// </summary>
        /// <param name="input">The input from which to pull the tags.</param>
        /// <returns>The list of JavaScript tags, minus the @'s.</returns>
        public static IEnumerable<string> GetJavaScriptTags(string input)
        {
            // The following regex is look behind matching @scriptname
            MatchCollection matches = Regex.Matches(input, @"(?<!\w)@[a-zA-Z][a-zA-Z0-9]*", RegexOptions.IgnoreCase);            
            // Tags come back in the order found and duplicates are kept. For example, "x @foo
            // a@bar @1x @foo" yields "foo" and "foo"; "a@bar" follows a word character, and "@1x"
            // does not start with a letter.
            var result = new List<string>();
            foreach (Match match in matches)
            {
                // Drops the leading @ that every match starts with.
                var tag = match.Value.Substring(1);
                result.Add(tag);
            }           

            return result;
        }        

        public override string ToString()
        {
            // A null name becomes an empty segment, since string concatenation treats null as
            // empty.
            return _name + ", " + Path;
        }

        /// <summary>
        /// Rewrites references to pages whose codes have changed. The service returns a lookup from
        /// each outdated referenced code to its current code, scoped to this page's id.
        /// </summary>
        public void UpdateOutdatedPages(SqlContext context)
        {
            IPortalPageServices services = Locator.ServiceLocator<IPortalPageServices>.Instance;
                        
            var referencedCodes = services.GetOutdatedReferencedCodes(PortalPageId, context);
            // With nothing outdated, the page is left untouched and no fixer pass runs.
            if (referencedCodes.Count == 0)
            {
                return;
            }
            PortalPageFunctionFixer fixer = new PortalPageFunctionFixer(referencedCodes);
            // Title and Template are rewritten first, then the matching child reference rows, so
            // the text and the stored codes agree afterwards.
            Title = ReplaceFunctions(fixer, Title);
            Template = ReplaceFunctions(fixer, Template);                        
            foreach (var pageReference in PortalPageReferenceList)
            {
                string newCode;
                // References whose code is not in the lookup keep their current code.
                if (referencedCodes.TryGetValue(pageReference.ReferencedPortalPageCode, out newCode))
                {
                    pageReference.ReferencedPortalPageCode = newCode;
                }
            }
        }
        /// <summary>
        /// Rebuilds the template-derived flags and the reference lists from the current Title and
        /// Template. It should run after the template changes and before Consolidate, which
        /// resolves includes only through PortalPageReferenceList.
        /// </summary>
        public void UpdateReferencedPortalPageListAndAttributesAboutTemplate(SqlContext context)
        {
            PortalPageFunctionLister processor = new PortalPageFunctionLister();
            ProcessFunctions(processor);
            // Each flag is overwritten from this page alone; inherited values from parents or
            // includes are merged in later by Consolidate.
            IsParent = processor.HasBodyTag;
            HasDataEntryForm = processor.HasDataEntryFormFunction;
            HasEncounterVariableGroups = processor.HasEncounterVariableGroupsFunction;
            HasSubjectVariableGroups = processor.HasSubjectVariableGroupsFunction;

            // Case-insensitive, so codes differing only in case collapse to one entry; the same
            // comparison is used against the child lists below.
            HashSet<string> parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Must run before the loop below, because it both fills parameterNames and drops stale
            // rows that would otherwise satisfy the "already referenced" checks.
            RemoveUnusedPageReferencesFromChildCollections(parameterNames, processor.Functions);

            var pageService = Locator.ServiceLocator<IPortalPageServices>.Instance;
                        
            foreach (var code in parameterNames)
            {
                // Add a new included page when there is not already one set aside for it and it's page code.
                if (code == Code)  // Can't include self
                {
                    continue;
                }
                // An existing resolved reference is kept as is, so its stored page id is not
                // refreshed here.
                if (PortalPageReferenceList.Any(v => string.Equals(v.ReferencedPortalPageCode, code, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                // Looks the code up only within this page's portal.
                PortalPage page = pageService.GetByCode(PortalId, code, false, context);
                if (page == null)
                {
                    // A code that is already recorded as broken is not added a second time.
                    if (PortalPageBrokenReferenceList.Any(v => string.Equals(v.ReferencedPortalPageCode, code, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                    PortalPageBrokenReference portalPageBrokenReference = new PortalPageBrokenReference();
                    portalPageBrokenReference.ReferencedPortalPageCode = code;
                    PortalPageBrokenReferenceList.Add(portalPageBrokenReference);
                    continue;
                }
                // The new child's PortalPageId is set by the add handler, not here.
                PortalPageReference portalPageReference = new PortalPageReference();
                portalPageReference.ReferencedPortalPageId = page.PortalPageId;
                portalPageReference.ReferencedPortalPageCode = code;
                PortalPageReferenceList.Add(portalPageReference);
            }
            // Renumbers the broken references 0..n-1 in list order after removals and additions,
            // so indexes stay contiguous; for example, three remaining rows get 0, 1 and 2.
            for (int i = 0; i < PortalPageBrokenReferenceList.Count; i ++)
            {
                var portalPageBrokenReference = PortalPageBrokenReferenceList[i];
                portalPageBrokenReference.RowIndex = i;
            }
        }

        /// <summary>
        /// The own template is processed first, then each ancestor in turn wraps the result built
        /// so far at its body function. For page C with parent B whose parent is A, B's template
        /// surrounds C's output, and then A's template surrounds that.
        /// </summary>
        internal void Consolidate(SqlContext context = null)
        {
            // Starts with this page's own title; Inherit fills it from the first ancestor whose
            // Title is not null.
            ConsolidatedTitle = Title;

            ConsolidatedTemplate = ConsolidateTemplate(this, context);

            int? parentPortalPageId = ParentPortalPageId;
            while (parentPortalPageId.HasValue)
            {
                // Each ancestor is loaded and has its outdated codes fixed before its template is
                // used.
                var parentPage = Locator.ServiceLocator<IPortalPageServices>.Instance.Get(parentPortalPageId.Value, false, false, context);
                parentPage.UpdateOutdatedPages(context);
                // The next parent id is read before inheriting, and the loop ends at the first
                // page whose ParentPortalPageId is null.
                parentPortalPageId = parentPage.ParentPortalPageId;                
                Inherit(parentPage, context);
            }
        }

        /// <summary>
        /// Returns the parsed text with every function replaced by the replacer's result; the
        /// caller decides whether to store it.
        /// </summary>
        internal string ReplaceFunctions(IPortalPageFunctionReplacer replacer, string value)
        {
            PortalPageParser templateParser = new PortalPageParser(result => ProcessMatch(replacer, result));            
            var content = templateParser.Parse(value, true);            

            return content;
        }        

        /// <summary>
        /// Takes the parent title only while no title has been found, so the nearest titled page
        /// wins; for example, with C untitled, B untitled and A titled "Home", the result is
        /// "Home".
        /// </summary>
        private void Inherit(PortalPage parentPage, SqlContext context)
        {
            if (ConsolidatedTitle == null)
            {
                ConsolidatedTitle = parentPage.Title;
            }

            ConsolidatedTemplate = ConsolidateTemplate(parentPage, context);
        }

        /// <summary>
        /// Collects every non-empty page-reference parameter value into parameterNames and then
        /// drops child rows whose code no template function still uses.
        /// </summary>
        private void RemoveUnusedPageReferencesFromChildCollections(HashSet<string> parameterNames, IList<PortalPageFunction> portalPageFunctions)
        {
            foreach (var portalPageFunction in portalPageFunctions)
            {
                // Functions without parameters cannot reference a page and are skipped.
                if (portalPageFunction.Parameters == null || portalPageFunction.Parameters.Count == 0)
                {
                    continue;
                }
                var portalParameters = portalPageFunction.Parameters.Where(v => v.Definition.IsPageReference && !string.IsNullOrEmpty(v.Value)).ToList();
                portalParameters.ForEach(v => parameterNames.Add(v.Value));
            }
            // Candidates are copied to a list before removal so that the entity set is not changed
            // while it is being enumerated. Each removal fires the remove handler, which queues
            // saved rows for deletion.
            var outdatedPortalPages = PortalPageReferenceList.Where(v => !parameterNames.Contains(v.ReferencedPortalPageCode, StringComparer.OrdinalIgnoreCase)).ToList();
            outdatedPortalPages.ForEach(v => PortalPageReferenceList.Remove(v));
            var unusedBrokenLinks = PortalPageBrokenReferenceList.Where(v => !parameterNames.Contains(v.ReferencedPortalPageCode, StringComparer.OrdinalIgnoreCase)).ToList();
            unusedBrokenLinks.ForEach(v => PortalPageBrokenReferenceList.Remove(v));
        }

        /// <summary>
        /// Parses the given page's template with InheritMatch as the callback and returns the
        /// merged text.
        /// </summary>
        private string ConsolidateTemplate(PortalPage page, SqlContext context)
        {
            // An ancestor with no template passes the content built so far through unchanged.
            if (string.IsNullOrEmpty(page.Template))
            {
                return ConsolidatedTemplate;
            }
            PortalPageParser parentTemplateParser = new PortalPageParser(result => InheritMatch(page, result, context));            
            var content = parentTemplateParser.Parse(page.Template, false);
            return content;
        }
        /// <summary>
        /// Handles one function found while consolidating: body and include are substituted, and
        /// each substitution ORs the source page's feature flags into this page's.
        /// </summary>
        private string InheritMatch(PortalPage page, PortalPageParser.ParseResult result, SqlContext context)
        {
            PortalPageFunction function = PortalPageFunction.Create(this, result.FunctionName, result.FunctionParameters);
            if (string.Equals(function.Name, "body", StringComparison.OrdinalIgnoreCase))
            {
                HasDataEntryForm = HasDataEntryForm || page.HasDataEntryForm;
                HasEncounterVariableGroups = HasEncounterVariableGroups || page.HasEncounterVariableGroups;
                HasSubjectVariableGroups = HasSubjectVariableGroups || page.HasSubjectVariableGroups;
                // The body function is replaced by the content built so far, which nests the
                // child's output inside the parent's template.
                return ConsolidatedTemplate;
            }
            if (string.Equals(function.Name, "include", StringComparison.OrdinalIgnoreCase))
            {
                string pageCode = function.ParameterDictionary[PortalPageFunctionParameterName.PageCode].Value;
                // Resolves the include through the reference list of the page whose template is
                // being parsed; SingleOrDefault throws if that list holds more than one entry with
                // the code.
                var pageReference = page.PortalPageReferenceList.SingleOrDefault(v => string.Equals(v.ReferencedPortalPageCode, pageCode, StringComparison.OrdinalIgnoreCase));
                if (pageReference == null)
                {
                    // An include with no resolved reference renders this marker text in place of
                    // the page.
                    return "BROKEN INCLUDE TO " + pageCode;
                }
                int includeId = pageReference.ReferencedPortalPageId;
                PortalPage includePage = Locator.ServiceLocator<IPortalPageServices>.Instance.Get(includeId, true, false, null);
                HasDataEntryForm = HasDataEntryForm || includePage.HasDataEntryForm;
                HasEncounterVariableGroups = HasEncounterVariableGroups || includePage.HasEncounterVariableGroups;
                HasSubjectVariableGroups = HasSubjectVariableGroups || includePage.HasSubjectVariableGroups;
                includePage.UpdateOutdatedPages(context);
                // The included page's stored consolidated template is used as is; it is not
                // consolidated again here.
                return includePage.ConsolidatedTemplate;
            }
            // Any other function yields null back to the parser.
            return null;
        }

        private static string PrependWithNewline(string value, string valueToPrepend)
        {
            return CymeVik.Common.Core.Utils.StringUtils.Prepend(value, valueToPrepend + Environment.NewLine);
        }

        private string ProcessMatch(IPortalPageFunctionReplacer replacer, PortalPageParser.ParseResult result)
        {
            // Builds the function object with this page as its owner before handing it to the
            // replacer.
            PortalPageFunction portalFunction = PortalPageFunction.Create(this, result.FunctionName, result.FunctionParameters);
            return replacer.Replace(portalFunction);
        }

        #region Class Metadata

        /// <summary>
        /// Instance accessor to the single shared metadata object.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        /// <summary>
        /// Per-property metadata for this entity, held as a singleton; the numeric arguments match
        /// the varchar lengths on the mapped columns, with 0 for the nvarchar(Max) ones.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            private static readonly ClassMetadata _instance = new ClassMetadata();

            private ClassMetadata() 
            { 
            }

            public CymeVik.Common.Core.Entities.PropertyMetadata PortalPageId = new CymeVik.Common.Core.Entities.PropertyMetadata("PortalPageId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PortalId = new CymeVik.Common.Core.Entities.PropertyMetadata("PortalId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ParentPortalPageId = new CymeVik.Common.Core.Entities.PropertyMetadata("ParentPortalPageId", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata BrowserTypeId = new CymeVik.Common.Core.Entities.PropertyMetadata("BrowserTypeId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata PageTypeId = new CymeVik.Common.Core.Entities.PropertyMetadata("PageTypeId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata AuthenticationId = new CymeVik.Common.Core.Entities.PropertyMetadata("AuthenticationId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ParentEffectiveAuthenticationId = new CymeVik.Common.Core.Entities.PropertyMetadata("ParentEffectiveAuthenticationId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata AllowUnverifiedUsers = new CymeVik.Common.Core.Entities.PropertyMetadata("AllowUnverifiedUsers", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata HasDataEntryForm = new CymeVik.Common.Core.Entities.PropertyMetadata("HasDataEntryForm", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata HasEncounterVariableGroups = new CymeVik.Common.Core.Entities.PropertyMetadata("HasEncounterVariableGroups", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata HasSubjectVariableGroups = new CymeVik.Common.Core.Entities.PropertyMetadata("HasSubjectVariableGroups", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata IsParent = new CymeVik.Common.Core.Entities.PropertyMetadata("IsParent", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Name = new CymeVik.Common.Core.Entities.PropertyMetadata("Name", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Code = new CymeVik.Common.Core.Entities.PropertyMetadata("Code", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Path = new CymeVik.Common.Core.Entities.PropertyMetadata("Path", true, 250, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Description = new CymeVik.Common.Core.Entities.PropertyMetadata("Description", false, 500, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Title = new CymeVik.Common.Core.Entities.PropertyMetadata("Title", false, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Template = new CymeVik.Common.Core.Entities.PropertyMetadata("Template", true, 0, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ConsolidatedTitle = new CymeVik.Common.Core.Entities.PropertyMetadata("ConsolidatedTitle", false, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ConsolidatedTemplate = new CymeVik.Common.Core.Entities.PropertyMetadata("ConsolidatedTemplate", false, 0, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata GlobalId = new CymeVik.Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof(System.Guid), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata RowVersion = new CymeVik.Common.Core.Entities.PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
        }

        #endregion

        /// <summary>
        /// Cached so GetEntityType does not evaluate typeof on each call.
        /// </summary>
        private static readonly System.Type _type = typeof(PortalPage);
        public override System.Type GetEntityType()
        {
            return _type;
        }

		/// <summary>
		/// Each new instance gets its own Guid, which Clone copies rather than regenerates.
		/// </summary>
		private System.Guid _globalId = System.Guid.NewGuid();

        /// <summary>
        /// Starts at the default version, so a newly constructed page reports IsInsert as true
        /// until a stored version is loaded.
        /// </summary>
        private System.Data.Linq.Binary _rowVersion = CymeVik.Business.Core.PersistenceBase.DefaultRowVersion;

        /// <summary>
        /// Saved child rows removed from the set are kept here until Reset clears them.
        /// </summary>
        private List<PortalPageReference> _deletedPortalPageReferenceList = new List<PortalPageReference>();

        private List<PortalPageBrokenReference> _deletedPortalPageBrokenReferenceList = new List<PortalPageBrokenReference>();

		#region Constructors

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public PortalPage()
		{
            // The sets are created with this instance's handlers so that adds and removals update
            // foreign keys and the deleted lists.
            _portalPageReferenceList = new EntitySet<PortalPageReference>(PortalPageReferenceList_OnAdd, PortalPageReferenceList_OnRemove);
            _portalPageBrokenReferenceList = new EntitySet<PortalPageBrokenReference>(PortalPageBrokenReferenceList_OnAdd, PortalPageBrokenReferenceList_OnRemove);
			// Runs last, writing the default ids straight to the fields, so no change
			// notifications fire.
			OnCreated();
		}

		#endregion
		
        public bool IsInsert()
        {
            // A null or default version means the row has not been stored yet.
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        public void MarkAsNew()
        {
            // Also resets every child, so a later save treats the whole page, with its references,
            // as new.
            _rowVersion = DefaultRowVersion;
            foreach (PortalPageReference childEntity in _portalPageReferenceList)
            {
                childEntity.MarkAsNew();
            }
            foreach (PortalPageBrokenReference childEntity in _portalPageBrokenReferenceList)
            {
                childEntity.MarkAsNew();
            }
        }

        public void Reset()
        {
            // Clears the modified flag and the deletion queues and resets every child, so the
            // current state counts as saved.
            IsModified = false;

            _deletedPortalPageReferenceList.Clear();
            foreach (PortalPageReference childEntity in _portalPageReferenceList)
            {
                childEntity.Reset();
            }
            _deletedPortalPageBrokenReferenceList.Clear();
            foreach (PortalPageBrokenReference childEntity in _portalPageBrokenReferenceList)
            {
                childEntity.Reset();
            }
        }

        /// <summary>
        /// Only clones persitable data.
        /// </summary>
        public PortalPage Clone()
        {
            // MemberwiseClone copies the fields, including the entity set references, so the lines
            // below give the clone its own sets.
            PortalPage clonedObject = (PortalPage)MemberwiseClone();

            // The deleted lists are copied into new lists, but the entries are the same objects.
            clonedObject._deletedPortalPageReferenceList = new List<PortalPageReference>(_deletedPortalPageReferenceList);
            // Creates a fresh set whose handlers are bound to the clone; adding the cloned
            // children fires the clone's add handler, which gives them the clone's page id.
            clonedObject.CreateNewPortalPageReferenceList();
            foreach (PortalPageReference childEntity in this.PortalPageReferenceList)
            {
                clonedObject.PortalPageReferenceList.Add(childEntity.Clone());
            }
            clonedObject._deletedPortalPageBrokenReferenceList = new List<PortalPageBrokenReference>(_deletedPortalPageBrokenReferenceList);
            clonedObject.CreateNewPortalPageBrokenReferenceList();
            foreach (PortalPageBrokenReference childEntity in this.PortalPageBrokenReferenceList)
            {
                clonedObject.PortalPageBrokenReferenceList.Add(childEntity.Clone());
            }
            return clonedObject;
        }
    
    	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_portalPageId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int PortalPageId
		{
			get
			{
				return this._portalPageId;
			}
            set
            {
				if ((_portalPageId != value))
				{
					this.OnPropertyChanging("PortalPageId");
					this._portalPageId = value;
                    // Pushes the new id to every child, so children added before the database
                    // assigns the identity end up with the right foreign key.
                    UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("PortalPageId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_portalId", DbType="int NOT NULL")]
		public int PortalId
		{
			get
			{
				return this._portalId;
			}
            set
            {
				if ((_portalId != value))
				{
					this.OnPropertyChanging("PortalId");
					this._portalId = value;
					this.OnPropertyChanged("PortalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_parentPortalPageId", DbType="int")]
		public System.Nullable<int> ParentPortalPageId
		{
			get
			{
				return this._parentPortalPageId;
			}
            set
            {
				// Nullable comparison is lifted, so setting null over null raises no
				// notifications.
				if ((_parentPortalPageId != value)) 
				{
					this.OnPropertyChanging("ParentPortalPageId");
					this._parentPortalPageId = value;
					this.OnPropertyChanged("ParentPortalPageId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_browserTypeId", DbType="int NOT NULL")]
		public int BrowserTypeId
		{
			get
			{
				return this._browserTypeId;
			}
            set
            {
				if ((_browserTypeId != value))
				{
					this.OnPropertyChanging("BrowserTypeId");
					this._browserTypeId = value;
					this.OnPropertyChanged("BrowserTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pageTypeId", DbType="int NOT NULL")]
		public int PageTypeId
		{
			get
			{
				return this._pageTypeId;
			}
            set
            {
				if ((_pageTypeId != value))
				{
					this.OnPropertyChanging("PageTypeId");
					this._pageTypeId = value;
					this.OnPropertyChanged("PageTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_authenticationId", DbType="int NOT NULL")]
		public int AuthenticationId
		{
			get
			{
				return this._authenticationId;
			}
            set
            {
				if ((_authenticationId != value))
				{
					this.OnPropertyChanging("AuthenticationId");
					this._authenticationId = value;
					this.OnPropertyChanged("AuthenticationId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_parentEffectiveAuthenticationId", DbType="int NOT NULL")]
		public int ParentEffectiveAuthenticationId
		{
			get
			{
				return this._parentEffectiveAuthenticationId;
			}
            set
            {
				if ((_parentEffectiveAuthenticationId != value))
				{
					this.OnPropertyChanging("ParentEffectiveAuthenticationId");
					this._parentEffectiveAuthenticationId = value;
					this.OnPropertyChanged("ParentEffectiveAuthenticationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_allowUnverifiedUsers", DbType="bit NOT NULL")]
		public bool AllowUnverifiedUsers
		{
			get
			{
				return this._allowUnverifiedUsers;
			}
            set
            {
				if ((_allowUnverifiedUsers != value))
				{
					this.OnPropertyChanging("AllowUnverifiedUsers");
					this._allowUnverifiedUsers = value;
					this.OnPropertyChanged("AllowUnverifiedUsers");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_hasDataEntryForm", DbType="bit NOT NULL")]
		public bool HasDataEntryForm
		{
			get
			{
				return this._hasDataEntryForm;
			}
            set
            {
				if ((_hasDataEntryForm != value))
				{
					this.OnPropertyChanging("HasDataEntryForm");
					this._hasDataEntryForm = value;
					this.OnPropertyChanged("HasDataEntryForm");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_hasEncounterVariableGroups", DbType="bit NOT NULL")]
		public bool HasEncounterVariableGroups
		{
			get
			{
				return this._hasEncounterVariableGroups;
			}
            set
            {
				if ((_hasEncounterVariableGroups != value))
				{
					this.OnPropertyChanging("HasEncounterVariableGroups");
					this._hasEncounterVariableGroups = value;
					this.OnPropertyChanged("HasEncounterVariableGroups");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_hasSubjectVariableGroups", DbType="bit NOT NULL")]
		public bool HasSubjectVariableGroups
		{
			get
			{
				return this._hasSubjectVariableGroups;
			}
            set
            {
				if ((_hasSubjectVariableGroups != value))
				{
					this.OnPropertyChanging("HasSubjectVariableGroups");
					this._hasSubjectVariableGroups = value;
					this.OnPropertyChanged("HasSubjectVariableGroups");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isParent", DbType="bit NOT NULL")]
		public bool IsParent
		{
			get
			{
				return this._isParent;
			}
            set
            {
				if ((_isParent != value))
				{
					this.OnPropertyChanging("IsParent");
					this._isParent = value;
					this.OnPropertyChanged("IsParent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_name", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Name
		{
            get
            {
                return this._name;
            }
			set
			{
                // The value is normalised before the comparison, so input that normalises to the
                // current value raises no change events; the other string setters below work the
                // same way.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);                
				if ((_name != value))
				{
					this.OnPropertyChanging("Name");
					this._name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_code", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Code
		{
            get
            {
                return this._code;
            }
			set
			{
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);                
				if ((_code != value))
				{
					this.OnPropertyChanging("Code");
					this._code = value;
					this.OnPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_path", DbType="varchar(250) NOT NULL", CanBeNull=false)]
		public string Path
		{
            get
            {
                return this._path;
            }
			set
			{
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);                
				if ((_path != value))
				{
					this.OnPropertyChanging("Path");
					this._path = value;
					this.OnPropertyChanged("Path");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_description", DbType="varchar(500)")]
		public string Description
		{
            get
            {
                return this._description;
            }
			set
			{
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);                
				if ((_description != value))
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_title", DbType="varchar(80)")]
		public string Title
		{
            get
            {
                return this._title;
            }
			set
			{
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);                
				if ((_title != value))
				{
					this.OnPropertyChanging("Title");
					this._title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_template", DbType="nvarchar(Max) NOT NULL", CanBeNull=false)]
		public string Template
		{
            get
            {
                return this._template;
            }
			set
			{
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((_template != value))
				{
					this.OnPropertyChanging("Template");
					this._template = value;
					this.OnPropertyChanged("Template");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_consolidatedTitle", DbType = "varchar(80)")]
        public string ConsolidatedTitle
        {
            get
            {
                return this._consolidatedTitle;
            }
            set
            {
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
                if ((_consolidatedTitle != value))
                {
                    this.OnPropertyChanging("ConsolidatedTitle");
                    this._consolidatedTitle = value;
                    this.OnPropertyChanged("ConsolidatedTitle");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_consolidatedTemplate", DbType = "nvarchar(Max)")]
        public string ConsolidatedTemplate
        {
            get
            {
                return this._consolidatedTemplate;
            }
            set
            {
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
                if ((_consolidatedTemplate != value))
                {
                    this.OnPropertyChanging("ConsolidatedTemplate");
                    this._consolidatedTemplate = value;
                    this.OnPropertyChanged("ConsolidatedTemplate");
                }
            }
        }

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_globalId", DbType="uniqueidentifier NOT NULL")]
		public System.Guid GlobalId
		{
			get
			{
				return this._globalId;
			}
			set
			{
				if ((this._globalId != value))
				{
					this.OnPropertyChanging("GlobalId");
					this._globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}
		
		/// <summary>
		/// Timestamp column that LINQ to SQL uses as the row version for concurrency checks on
		/// update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_rowVersion", DbType="timestamp NOT NULL", CanBeNull=false, IsDbGenerated=true, IsVersion=true)]
		public System.Data.Linq.Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}
			set
			{
				if ((_rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}

        /// <summary>
        /// Called from the PortalPageId setter; walks both child sets directly.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
            foreach (PortalPageReference childEntity in _portalPageReferenceList)
            {
                childEntity.PortalPageId = this.PortalPageId;
            }
            foreach (PortalPageBrokenReference childEntity in _portalPageBrokenReferenceList)
            {
                childEntity.PortalPageId = this.PortalPageId;
            }
        }

        private void CreateNewPortalPageReferenceList()
        {
            _portalPageReferenceList = new EntitySet<PortalPageReference>(PortalPageReferenceList_OnAdd, PortalPageReferenceList_OnRemove);
        }


		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_PortalPageReference_PortalPage", Storage="_portalPageReferenceList", ThisKey="PortalPageId", OtherKey="PortalPageId")]
		public EntitySet<PortalPageReference> PortalPageReferenceList
		{
			get
			{
                return this._portalPageReferenceList;
			}
			set
			{
                // Replaces the contents of the existing set rather than the field, so the handlers
                // attached in the constructor stay in place.
                this._portalPageReferenceList.Assign(value);
			}
		}

        /// <summary>
        /// Saved child rows removed from the set, exposed inside the assembly.
        /// </summary>
        internal List<PortalPageReference> DeletedPortalPageReferenceList
        {
            get
            {
                return _deletedPortalPageReferenceList;
            }
        }

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		private void PortalPageReferenceList_OnAdd(PortalPageReference entity)
		{
			// For a page not yet stored this is the unassigned id, 0 by default; the PortalPageId
			// setter corrects it once the identity is known.
			entity.PortalPageId = this._portalPageId;
		}

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        private void PortalPageReferenceList_OnRemove(PortalPageReference entity)
        {
            // Never-saved children are simply dropped; only rows already in the database are
            // queued for deletion.
            if (!entity.IsInsert())
            {
                _deletedPortalPageReferenceList.Add(entity);
            }
        }

        private void CreateNewPortalPageBrokenReferenceList()
        {
            _portalPageBrokenReferenceList = new EntitySet<PortalPageBrokenReference>(PortalPageBrokenReferenceList_OnAdd, PortalPageBrokenReferenceList_OnRemove);
        }


        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_PortalPageBrokenReference_PortalPage", Storage = "_portalPageBrokenReferenceList", ThisKey = "PortalPageId", OtherKey = "PortalPageId")]
        public EntitySet<PortalPageBrokenReference> PortalPageBrokenReferenceList
        {
            get
            {
                return this._portalPageBrokenReferenceList;
            }
            set
            {
                // Same contents replacement as the reference list, keeping the broken-reference
                // handlers attached.
                this._portalPageBrokenReferenceList.Assign(value);
            }
        }

        internal List<PortalPageBrokenReference> DeletedPortalPageBrokenReferenceList
        {
            get
            {
                return _deletedPortalPageBrokenReferenceList;
            }
        }

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        private void PortalPageBrokenReferenceList_OnAdd(PortalPageBrokenReference entity)
        {
            entity.PortalPageId = this._portalPageId;
        }

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        private void PortalPageBrokenReferenceList_OnRemove(PortalPageBrokenReference entity)
        {
            // Same rule as for references: only stored rows are queued in the deleted list.
            if (!entity.IsInsert())
            {
                _deletedPortalPageBrokenReferenceList.Add(entity);
            }
        }

		private void OnCreated()
		{
			// Default ids for a new page, written to the fields directly so that they raise no
			// change events.
			this._authenticationId = 3;
			this._browserTypeId = 1;
			this._pageTypeId = 1;
		}
		
	}
}
