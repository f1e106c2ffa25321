/*
 * Maps one row of dbo.PortalPage for LINQ to SQL, together with two child collections of resolved
 * and broken page references whose removed, already stored items are kept for later deletion.
 * Title and Template text is parsed by PortalPageParser: each function match becomes a
 * PortalPageFunction and is handed to a replacer, lister or fixer.
 * UpdateReferencedPortalPageListAndAttributesAboutTemplate rebuilds both reference collections
 * from the page-reference parameters found in that text. Consolidate fills ConsolidatedTitle and
 * ConsolidatedTemplate by wrapping the page's expanded template in each ancestor's template along
 * the ParentPortalPageId chain, applying code renames from IPortalPageServices to each ancestor
 * first.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Business.Core;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Portals
{
    [Table(Name="dbo.PortalPage")]
	public class PortalPage : PersistenceBase
    {
    	private int _portalPageId;
    	
    	private int _portalId;
    	
    	private System.Nullable<int> _parentPortalPageId;
    	
    	private int _pageTypeId;
    	
    	private bool _isParent;
    	
    	private string _name;
    	
    	private string _code;
    	
    	private string _path;
    	
    	private string _description;
    	
    	private string _title;
    	
    	private string _template;
    	
    	private string _consolidatedTitle;
    	
    	private string _consolidatedTemplate;
    	
    	/// <summary>
    	/// A fresh Guid per constructed instance; a loaded row's value replaces it through the
    	/// mapped storage field.
    	/// </summary>
    	private System.Guid _globalId = System.Guid.NewGuid();
    	
    	/// <summary>
    	/// Starting at DefaultRowVersion is what makes IsInsert report true for a page that has
    	/// never been stored.
    	/// </summary>
    	private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
    	
    	/// <summary>
    	/// Built in the constructor with add and remove callbacks, so adding a child stamps it with
    	/// this page's id and removing a stored child records it for deletion.
    	/// </summary>
    	private EntitySet<PortalPageReference> _portalPageReferenceList;
    	
    	/// <summary>
    	/// Holds removed children that were already stored (IsInsert false); children that were
    	/// never saved are dropped without being listed here. Cleared by Reset.
    	/// </summary>
    	private List<PortalPageReference> _deletedPortalPageReferenceList = new List<PortalPageReference>();
    	
    	private EntitySet<PortalPageBrokenReference> _portalPageBrokenReferenceList;
    	
    	private List<PortalPageBrokenReference> _deletedPortalPageBrokenReferenceList = new List<PortalPageBrokenReference>();

        /// <summary>
        /// Casts PageTypeId to and from the enum without checking, so an id with no matching
        /// PortalPageType member still reads back as that raw number.
        /// </summary>
        public PortalPageType PageType
        {
            get { return (PortalPageType) PageTypeId; }
            set { PageTypeId = (int) value; }
        }
    	
    	/// <summary>
    	/// Runs the processor over Title and Template only, leaving the consolidated text alone.
    	/// </summary>
    	public void ProcessFunctions(PortalPageFunctionProcessor processor)
		{
        	this.ReplaceFunctions(processor, false);
		}

        /// <summary>
        /// When replaceConsolidated is true, the rewritten consolidated title and template are
        /// stored back. Otherwise the same parse runs over Title and Template, but the results are
        /// not assigned.
        /// </summary>
        public void ReplaceFunctions(IPortalPageFunctionReplacer processor, bool replaceConsolidated = false)
        {
            if (replaceConsolidated)
            {
                this.ConsolidatedTitle = this.ReplaceFunctions(processor, this.ConsolidatedTitle);
                this.ConsolidatedTemplate = this.ReplaceFunctions(processor, this.ConsolidatedTemplate);
            }
            else
            {
                // The returned strings are discarded here, so this branch runs the replacer only
                // for its per-function callbacks, as the lister in
                // UpdateReferencedPortalPageListAndAttributesAboutTemplate needs, and Title and
                // Template stay unchanged.
                this.ReplaceFunctions(processor, this.Title);
                this.ReplaceFunctions(processor, this.Template);
            }
        }

        public static IEnumerable<string> GetJavaScriptTags(string input)
        {
            MatchCollection matches = Regex.Matches(input, @"(?<!\w)@[a-zA-Z][a-zA-Z0-9]*",RegexOptions.IgnoreCase);

            List<string> result = new List<string>();
            foreach (Match match in matches)
            {
                // remove @
                string cleanedJsTag = match.Value.Substring(1);
                result.Add(cleanedJsTag);
            }
            return result;
        }

        public override string ToString()
        {
            return this._name + ", " + this.Path;
        }

        /// <summary>
        /// Asks the service for a map from outdated codes to their current codes for this page,
        /// then rewrites both the function text and the stored references to use the new codes.
        /// ConsolidatedTitle and ConsolidatedTemplate are not touched.
        /// </summary>
        public void UpdateOutdatedPages(SqlContext context)
        {
            IDictionary<string, string> outdatedCodes = ServiceLocator<IPortalPageServices>.Instance.GetOutdatedReferencedCodes(this.PortalPageId, context);
            // An empty map means nothing was renamed, so the parse is skipped entirely.
            if (outdatedCodes.Count == 0)
            {
                return;
            }

            PortalPageFunctionFixer fixer = new PortalPageFunctionFixer(outdatedCodes);
            this.Title = this.ReplaceFunctions(fixer, this.Title);
            this.Template = this.ReplaceFunctions(fixer, this.Template);

            // The references are updated along with the text so they keep pointing at the codes
            // the template now uses. Otherwise the next reference rebuild would drop them as
            // unused. A reference whose code is not a key in the map is left as it is.
            foreach (PortalPageReference reference in this.PortalPageReferenceList)
            {
                string newCode;
                if (outdatedCodes.TryGetValue(reference.ReferencedPortalPageCode, out newCode))
                    reference.ReferencedPortalPageCode = newCode;
            }
        }

		/// <summary>
		/// Call after Title or Template changes. It derives IsParent from the presence of a body
		/// function and brings both reference collections in line with the page codes the text now
		/// uses.
		/// </summary>
		public void UpdateReferencedPortalPageListAndAttributesAboutTemplate(SqlContext context)
		{

			PortalPageFunctionLister lister = new PortalPageFunctionLister();
			this.ProcessFunctions(lister);
			// A page whose text contains a body function is one that child pages can be placed
			// into.
			this.IsParent = lister.HasBodyTag;

			HashSet<string> parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// Fills parameterNames with every non-empty page-reference parameter value and removes
			// references whose code no longer appears. It must run before the loop below, which
			// only adds entries.
			this.RemoveUnusedPageReferencesFromChildCollections(parameterNames, lister.Functions);

			IPortalPageServices services = ServiceLocator<IPortalPageServices>.Instance;
			foreach (string code in parameterNames)
			{
				// Codes are compared ignoring case. A page that references its own code gets no
				// reference row, and a code that is already resolved is not added twice.
				if (code == this.Code || this.PortalPageReferenceList.Any(v => string.Equals(v.ReferencedPortalPageCode, code, StringComparison.OrdinalIgnoreCase)))
					continue;

				// The lookup is limited to this page's portal, so the same code in another portal
				// does not resolve.
				PortalPage page = services.GetByCode(this.PortalId, code, false, context);
				if (page == null)
				{
					// An unresolved code is recorded once as a broken reference instead of failing
					// the update. Because this runs on every call, a code that later resolves
					// stays in the broken list until its text is removed.
					if (this.PortalPageBrokenReferenceList.Any(v => string.Equals(v.ReferencedPortalPageCode, code, StringComparison.OrdinalIgnoreCase)))
						continue;
					var brokenReference = new PortalPageBrokenReference()
					{
						ReferencedPortalPageCode = code,
					};
					this.PortalPageBrokenReferenceList.Add(brokenReference);
					continue;
				}

				var portalPageReference = new PortalPageReference()
				{
					ReferencedPortalPageId = page.PortalPageId,
					ReferencedPortalPageCode = code,
				};
				// Adding fires PortalPageReferenceList_OnAdd, which stamps the new reference with
				// this page's id.
				this.PortalPageReferenceList.Add(portalPageReference);
			}

			// Renumbers the broken references 0..n-1 after removals and additions. For example,
			// with three entries where the middle one was removed and a new one appended, the
			// entries get 0, 1 and 2 in current order.
			for(int i = 0; i < this.PortalPageBrokenReferenceList.Count; ++i)
				this.PortalPageBrokenReferenceList[i].RowIndex = i;
		}

		/// <summary>
		/// Starts from the page's own Title and expanded Template, then climbs the parent chain.
		/// Each ancestor's template wraps the text built so far, nearest parent first, until
		/// ParentPortalPageId is null. For page C with parent B and grandparent A, the result is
		/// A's template around B's template around C's expanded text.
		/// </summary>
		internal void Consolidate(SqlContext context = null)
        {
            this.ConsolidatedTitle = this.Title;
            // With this page as the source, a body function yields the ConsolidatedTemplate value
            // held before this call, and an empty Template keeps that value unchanged.
            this.ConsolidatedTemplate = this.ConsolidateTemplate(this, context);

            int? parentId = this.ParentPortalPageId;
            while (parentId != null)
            {
                PortalPage parentPage = ServiceLocator<IPortalPageServices>.Instance.Get(parentId.Value, false, false, context);

                // Each ancestor has its code renames applied before its template and references
                // are used for inheritance. These changes are made only on the loaded parent
                // instance.
                parentPage.UpdateOutdatedPages(context);

                parentId = parentPage.ParentPortalPageId;
                // The next parent id is read before Inherit runs, and Inherit only reads from
                // parentPage.
                this.Inherit(parentPage, context);
            }
        }

        /// <summary>
        /// Feeds every function match in value to the replacer and returns the rebuilt text.
        /// </summary>
        internal string ReplaceFunctions(IPortalPageFunctionReplacer replacer, string value)
        {
            PortalPageParser parser = new PortalPageParser(result => this.ProcessMatch(replacer, result));
            return parser.Parse(value, true);
        }

        private void Inherit(PortalPage parentPage, SqlContext context)
        {
            // The title falls back to a parent's Title only while no title has been set so far.
            // The nearest ancestor with a title wins, and this page's own Title wins over all of
            // them.
            this.ConsolidatedTitle = this.ConsolidatedTitle ?? parentPage.Title;
            // Re-parses the parent's Template, where a body function inserts the consolidated text
            // built so far, so the child ends up nested inside the parent.
            this.ConsolidatedTemplate = ConsolidateTemplate(parentPage, context);
        }

        /// <summary>
        /// Collects parameter values, not function names, from parameters marked as page
        /// references. It then prunes both collections against that set, ignoring case. Removing
        /// stored references here fills the deleted lists through the EntitySet remove callbacks.
        /// </summary>
        private void RemoveUnusedPageReferencesFromChildCollections(HashSet<string> parameterNames, IList<PortalPageFunction> portalPageFunctions)
        {
            foreach (PortalPageFunction function in portalPageFunctions)
            {
                if(function.Parameters == null || function.Parameters.Count == 0)
                    continue;

                function.Parameters.Where(v => v.Definition.IsPageReference && !string.IsNullOrEmpty(v.Value)).ToList().ForEach(v => parameterNames.Add(v.Value));
            }

            // ToList takes a snapshot first, because removing from the EntitySet while it is being
            // enumerated would invalidate the enumeration.
            this.PortalPageReferenceList.Where(v => !parameterNames.Contains(v.ReferencedPortalPageCode, StringComparer.OrdinalIgnoreCase)).ToList().ForEach(v => this.PortalPageReferenceList.Remove(v));
            this.PortalPageBrokenReferenceList.Where(v => !parameterNames.Contains(v.ReferencedPortalPageCode, StringComparer.OrdinalIgnoreCase)).ToList().ForEach(v => this.PortalPageBrokenReferenceList.Remove(v));
        }

        /// <summary>
        /// page is the page whose template is being expanded (this page or an ancestor). The output
        /// always goes into this page's consolidated text.
        /// </summary>
        private string ConsolidateTemplate(PortalPage page, SqlContext context)
        {
            // An empty or null source template leaves the current ConsolidatedTemplate as the
            // result, so an ancestor without a template adds no wrapping.
            if(string.IsNullOrEmpty(page.Template))
                return this.ConsolidatedTemplate;

            PortalPageParser parser = new PortalPageParser(result => this.InheritMatch(page, result, context));

            return parser.Parse(page.Template, false);
        }

        /// <summary>
        /// Resolves the inheritance functions during consolidation. body yields the text built so
        /// far, include yields another page's stored consolidated template, and any other function
        /// name returns null to the parser.
        /// </summary>
        private string InheritMatch(PortalPage page, PortalPageParser.ParseResult result, SqlContext context)
        {
            PortalPageFunction function = PortalPageFunction.Create(this, result.FunctionName, result.FunctionParameters);

            if (string.Equals(function.Name, "body", StringComparison.OrdinalIgnoreCase))
                return this.ConsolidatedTemplate;

            if (string.Equals(function.Name, "include", StringComparison.OrdinalIgnoreCase))
            {
                // The include target is looked up among the references of the page being expanded,
                // not this page's, because the include text comes from that page's template.
                string pageCode = function.ParameterDictionary[PortalPageFunctionParameterName.PageCode].Value;

                // Codes are matched ignoring case. SingleOrDefault throws if more than one
                // reference matches.
                PortalPageReference portalPageReference = page.PortalPageReferenceList.SingleOrDefault(v => string.Equals(v.ReferencedPortalPageCode, pageCode, StringComparison.OrdinalIgnoreCase));
                // A missing reference puts a visible marker into the output text instead of
                // throwing, matching the broken references recorded for unresolved codes.
                if (portalPageReference == null)
                    return "BROKEN INCLUDE TO " + pageCode;

                int referencedPageId = portalPageReference.ReferencedPortalPageId;
                // The included page is loaded by its resolved id, and its ConsolidatedTemplate is
                // returned as stored, without being consolidated again here.
                PortalPage includedPage = ServiceLocator<IPortalPageServices>.Instance.Get(referencedPageId, true, false, null);
                includedPage.UpdateOutdatedPages(context);

                return includedPage.ConsolidatedTemplate;
            }

            return null;
        }

        private string ProcessMatch(IPortalPageFunctionReplacer replacer, PortalPageParser.ParseResult result)
        {
            // The function is created against this page, so parameters are interpreted in this
            // page's context, including while replacing text.
            PortalPageFunction function = PortalPageFunction.Create(this, result.FunctionName, result.FunctionParameters);
            
            return replacer.Replace(function);
        }

		[DebuggerStepThrough]
		public PortalPage()
		{
			// The callbacks passed here are bound to this instance. This is why Clone has to build
			// new sets instead of sharing these.
			this._portalPageReferenceList = new EntitySet<PortalPageReference>(PortalPageReferenceList_OnAdd, PortalPageReferenceList_OnRemove);
			this._portalPageBrokenReferenceList = new EntitySet<PortalPageBrokenReference>(PortalPageBrokenReferenceList_OnAdd, PortalPageBrokenReferenceList_OnRemove);
			// OnCreated writes the field directly, so a new page starts as Normal without raising
			// change notifications.
			OnCreated();
		}

		/// <summary>
		/// A page counts as new when RowVersion is null or still equals DefaultRowVersion, the
		/// value a database-generated timestamp never has for a stored row.
		/// </summary>
		public bool IsInsert()
		{
			return (this._rowVersion == null || this._rowVersion == DefaultRowVersion);
		}
		
		/// <summary>
		/// Resets RowVersion on this page and every child, so the whole graph is treated as
		/// inserts, for example when saving a copy as a new page.
		/// </summary>
		public void MarkAsNew()
		{
			this._rowVersion = DefaultRowVersion;
			
			foreach(PortalPageReference item in this._portalPageReferenceList)
				item.MarkAsNew();
				
			foreach(PortalPageBrokenReference item in this._portalPageBrokenReferenceList)
				item.MarkAsNew();

		}
		
		/// <summary>
		/// Clears the modified flag and the pending-deletion lists, then resets each child. The
		/// page then looks unchanged compared with its stored state.
		/// </summary>
		public void Reset()
		{
			this.IsModified = false;
			
			this._deletedPortalPageReferenceList.Clear();

			foreach(PortalPageReference item in this._portalPageReferenceList)
				item.Reset();
				
			this._deletedPortalPageBrokenReferenceList.Clear();

			foreach(PortalPageBrokenReference item in this._portalPageBrokenReferenceList)
				item.Reset();

		}
		
		public PortalPage Clone()
		{
			// MemberwiseClone copies field references, so both entity sets would otherwise be
			// shared with the original and still call back into it.
			PortalPage clone = (PortalPage)this.MemberwiseClone();
			
			// The deleted list is a new list, but its items are the same objects as in the
			// original.
			clone._deletedPortalPageReferenceList = new List<PortalPageReference>(this._deletedPortalPageReferenceList);
			clone.CreateNewPortalPageReferenceList();
			// Adding each cloned child through the clone's new set fires the clone's add callback,
			// which assigns it the clone's PortalPageId.
			foreach (PortalPageReference item in this.PortalPageReferenceList)
				clone.PortalPageReferenceList.Add(item.Clone());
			
			clone._deletedPortalPageBrokenReferenceList = new List<PortalPageBrokenReference>(this._deletedPortalPageBrokenReferenceList);
			clone.CreateNewPortalPageBrokenReferenceList();
			foreach (PortalPageBrokenReference item in this.PortalPageBrokenReferenceList)
				clone.PortalPageBrokenReferenceList.Add(item.Clone());

			return clone;
		}
		
		[Column(Name="PortalPageId", Storage="_portalPageId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int PortalPageId
		{
			get { return this._portalPageId; }
			set
			{
				if ((this._portalPageId != value))
				{
					this.OnPropertyChanging("PortalPageId");
					this._portalPageId = value;
					// Propagates the new key to every child, for example when the
					// database-generated identity is written back after an insert.
					UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("PortalPageId");
				}
			}
		}
		
		[Column(Name="PortalId", Storage="_portalId", DbType="int NOT NULL", CanBeNull=false)]
		public int PortalId
		{
			get { return this._portalId; }
			set
			{
				if ((this._portalId != value))
				{
					this.OnPropertyChanging("PortalId");
					this._portalId = value;
					this.OnPropertyChanged("PortalId");
				}
			}
		}
		
		[Column(Name="ParentPortalPageId", Storage="_parentPortalPageId", DbType="int")]
		public System.Nullable<int> ParentPortalPageId
		{
			get { return this._parentPortalPageId; }
			set
			{
				if ((this._parentPortalPageId != value))
				{
					this.OnPropertyChanging("ParentPortalPageId");
					this._parentPortalPageId = value;
					this.OnPropertyChanged("ParentPortalPageId");
				}
			}
		}
		
		[Column(Name="PageTypeId", Storage="_pageTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int PageTypeId
		{
			get { return this._pageTypeId; }
			set
			{
				if ((this._pageTypeId != value))
				{
					this.OnPropertyChanging("PageTypeId");
					this._pageTypeId = value;
					this.OnPropertyChanged("PageTypeId");
				}
			}
		}
		
		[Column(Name="IsParent", Storage="_isParent", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsParent
		{
			get { return this._isParent; }
			set
			{
				if ((this._isParent != value))
				{
					this.OnPropertyChanging("IsParent");
					this._isParent = value;
					this.OnPropertyChanged("IsParent");
				}
			}
		}
		
		[Column(Name="Name", Storage="_name", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get { return this._name; }
			set
			{
				// The value is normalized before comparing, so the change check and notifications
				// both see the stored form. The other string properties do the same.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._name != value))
				{
					this.OnPropertyChanging("Name");
					this._name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}
		
		[Column(Name="Code", Storage="_code", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string Code
		{
			get { return this._code; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._code != value))
				{
					this.OnPropertyChanging("Code");
					this._code = value;
					this.OnPropertyChanged("Code");
				}
			}
		}
		
		[Column(Name="Path", Storage="_path", DbType="varchar(250) NOT NULL", CanBeNull=false)]
		public string Path
		{
			get { return this._path; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._path != value))
				{
					this.OnPropertyChanging("Path");
					this._path = value;
					this.OnPropertyChanged("Path");
				}
			}
		}
		
		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get { return this._description; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._description != value))
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		
		[Column(Name="Title", Storage="_title", DbType="varchar(80)")]
		public string Title
		{
			get { return this._title; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._title != value))
				{
					this.OnPropertyChanging("Title");
					this._title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}
		
		[Column(Name="Template", Storage="_template", DbType="nvarchar(Max) NOT NULL", CanBeNull=false)]
		public string Template
		{
			get { return this._template; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._template != value))
				{
					this.OnPropertyChanging("Template");
					this._template = value;
					this.OnPropertyChanged("Template");
				}
			}
		}
		
		[Column(Name="ConsolidatedTitle", Storage="_consolidatedTitle", DbType="varchar(80)")]
		public string ConsolidatedTitle
		{
			get { return this._consolidatedTitle; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._consolidatedTitle != value))
				{
					this.OnPropertyChanging("ConsolidatedTitle");
					this._consolidatedTitle = value;
					this.OnPropertyChanged("ConsolidatedTitle");
				}
			}
		}
		
		[Column(Name="ConsolidatedTemplate", Storage="_consolidatedTemplate", DbType="nvarchar(Max)")]
		public string ConsolidatedTemplate
		{
			get { return this._consolidatedTemplate; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._consolidatedTemplate != value))
				{
					this.OnPropertyChanging("ConsolidatedTemplate");
					this._consolidatedTemplate = value;
					this.OnPropertyChanged("ConsolidatedTemplate");
				}
			}
		}
		
		[Column(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public System.Guid GlobalId
		{
			get { return this._globalId; }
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
		/// Database-maintained timestamp used as the optimistic concurrency token. Comparing it
		/// with DefaultRowVersion is also how IsInsert tells new pages from stored ones.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public System.Data.Linq.Binary RowVersion
		{
			get { return this._rowVersion; }
			set
			{
				if ((this._rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}

		
		/// <summary>
		/// Only children currently in the sets are updated. Entries in the deleted lists keep their
		/// old PortalPageId.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
			foreach (PortalPageReference item in this.PortalPageReferenceList)
				item.PortalPageId = this.PortalPageId;
				
			foreach (PortalPageBrokenReference item in this.PortalPageBrokenReferenceList)
				item.PortalPageId = this.PortalPageId;
		}
		
		private void CreateNewPortalPageReferenceList()
		{
			this._portalPageReferenceList = new EntitySet<PortalPageReference>(PortalPageReferenceList_OnAdd, PortalPageReferenceList_OnRemove);
		}

		[Association(Name="FK_PortalPageReference_PortalPage", Storage="_portalPageReferenceList", ThisKey="PortalPageId", OtherKey="PortalPageId")]
		public EntitySet<PortalPageReference> PortalPageReferenceList
		{
			get { return this._portalPageReferenceList; }
			// Assign replaces the contents of the existing set, so the set instance and its add
			// and remove callbacks stay in place.
			set { this._portalPageReferenceList.Assign(value); }
		}
		
		internal List<PortalPageReference> DeletedPortalPageReferenceList
		{
			get { return this._deletedPortalPageReferenceList; }
		}
		
		[DebuggerStepThrough]
		private void PortalPageReferenceList_OnAdd(PortalPageReference entity)
		{
			entity.PortalPageId = this._portalPageId;
		}

		[DebuggerStepThrough]
		private void PortalPageReferenceList_OnRemove(PortalPageReference entity)
		{
			// Children that were never stored have nothing to delete, so they are simply dropped.
			if (!entity.IsInsert())
				this._deletedPortalPageReferenceList.Add(entity);
		}
		
		private void CreateNewPortalPageBrokenReferenceList()
		{
			this._portalPageBrokenReferenceList = new EntitySet<PortalPageBrokenReference>(PortalPageBrokenReferenceList_OnAdd, PortalPageBrokenReferenceList_OnRemove);
		}

		[Association(Name="FK_PortalPageBrokenReference_PortalPage", Storage="_portalPageBrokenReferenceList", ThisKey="PortalPageId", OtherKey="PortalPageId")]
		public EntitySet<PortalPageBrokenReference> PortalPageBrokenReferenceList
		{
			get { return this._portalPageBrokenReferenceList; }
			// Same as PortalPageReferenceList: the contents are replaced, and the callback-bound
			// set is kept.
			set { this._portalPageBrokenReferenceList.Assign(value); }
		}
		
		internal List<PortalPageBrokenReference> DeletedPortalPageBrokenReferenceList
		{
			get { return this._deletedPortalPageBrokenReferenceList; }
		}
		
		[DebuggerStepThrough]
		private void PortalPageBrokenReferenceList_OnAdd(PortalPageBrokenReference entity)
		{
			entity.PortalPageId = this._portalPageId;
		}

		[DebuggerStepThrough]
		private void PortalPageBrokenReferenceList_OnRemove(PortalPageBrokenReference entity)
		{
			if (!entity.IsInsert())
				this._deletedPortalPageBrokenReferenceList.Add(entity);
		}
		
		/// <summary>
		/// Exposes the shared ClassMetadata singleton, whose field set matches the mapped columns.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}
		
		public override System.Type GetEntityType()
		{
			return _type;
		}
		private static readonly System.Type _type = typeof(PortalPage);
		
		public class ClassMetadata
		{
			public static ClassMetadata Instance => _instance;

			private ClassMetadata() { }
			
			private static readonly ClassMetadata _instance = new ClassMetadata();
	 		
			/// <summary>
			/// The second argument is true for each NOT NULL column. The third is the varchar
			/// length, 0 for the nvarchar(Max) columns, and null for non-string columns.
			/// </summary>
			public PropertyMetadata PortalPageId = new PropertyMetadata("PortalPageId", true, null, typeof(int), false);
			public PropertyMetadata PortalId = new PropertyMetadata("PortalId", true, null, typeof(int), false);
			public PropertyMetadata ParentPortalPageId = new PropertyMetadata("ParentPortalPageId", false, null, typeof(int), false);
			public PropertyMetadata PageTypeId = new PropertyMetadata("PageTypeId", true, null, typeof(int), false);
			public PropertyMetadata IsParent = new PropertyMetadata("IsParent", true, null, typeof(bool), false);
			public PropertyMetadata Name = new PropertyMetadata("Name", true, 80, typeof(string), false);
			public PropertyMetadata Code = new PropertyMetadata("Code", true, 80, typeof(string), false);
			public PropertyMetadata Path = new PropertyMetadata("Path", true, 250, typeof(string), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
			public PropertyMetadata Title = new PropertyMetadata("Title", false, 80, typeof(string), false);
			public PropertyMetadata Template = new PropertyMetadata("Template", true, 0, typeof(string), false);
			public PropertyMetadata ConsolidatedTitle = new PropertyMetadata("ConsolidatedTitle", false, 80, typeof(string), false);
			public PropertyMetadata ConsolidatedTemplate = new PropertyMetadata("ConsolidatedTemplate", false, 0, typeof(string), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(System.Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(System.Data.Linq.Binary), false);
		}
		#region Changed Event Handlers
		/// <summary>
		/// Called from the constructor to set the page type default, Normal, on each new instance.
		/// </summary>
		private void OnCreated()
		{
			this._pageTypeId = (int)PortalPageType.Normal;
		}
		#endregion
	}
}
