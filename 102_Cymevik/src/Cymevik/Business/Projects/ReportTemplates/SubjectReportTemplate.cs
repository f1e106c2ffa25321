/*
 * Wraps the single row of a subject report template dataset and keeps three things in step: its
 * raw template text, a derived executable script, and its child alias and interval-variable-group
 * rows. Setting Template stores the text. When the stored value changes, SetExecutableTemplate
 * builds a new VariableExpression, writes its executable form and raises a change flag.
 * ResetAliasRows uses that flag to rebuild the alias rows, and it always rebuilds the interval
 * rows from the intervals shared by every encounter variable group used. ValidateTemplate checks
 * tags, aliases, common intervals and finally the script itself, while GetReport runs the
 * executable script as JavaScript against SubjectReportData.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data.SqlTypes;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects.ReportTemplate;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Projects.ReportTemplates
{
	public class SubjectReportTemplate
	{
		/// <summary>
		/// Resolves aliases to Variables for the ENCOUNTER category with external numeric
		/// calculations allowed; expressions built later by SetExecutableTemplate use whatever
		/// provider is current, including one set through the protected AliasProvider setter.
		/// </summary>
		private VariableAliasProvider _aliasProvider;
        private readonly SubjectReportTemplateDataSet _dataSet;
        private VariableExpression _expression;
        /// <summary>
        /// Set to true by SetExecutableTemplate and Clear, and ResetAliasRows rebuilds alias rows
        /// only while it is true; nothing in this class sets it back to false, so once set every
        /// later ResetAliasRows call rebuilds them.
        /// </summary>
        private bool _hasTemplateChanged;
		private readonly int _userId;
		/// <summary>
		/// The one template row this object edits; every property reads and writes through it, and
		/// each write stamps LastUpdateUserId with _userId.
		/// </summary>
		private readonly SubjectReportTemplateDataSet.SubjectReportTemplateRow _thisRow;
		/// <summary>
		/// Cache mapping a variable group id to the IList of interval ids the delegate returned;
		/// GetCommonIntervalIds fills it only when it is empty, and Clear empties it.
		/// </summary>
		private readonly IDictionary _intervalsByVariableGroupId = new ListDictionary();
		/// <summary>
		/// Defaults to IntervalManager.SelectIntervalsForVariableGroup and is called for each group
		/// id not yet in the cache.
		/// </summary>
		private SelectIntervalsForVariableGroupDelegate _selectIntervalsForVariableGroupDelegate = new SelectIntervalsForVariableGroupDelegate(IntervalManager.SelectIntervalsForVariableGroup);
        private SubjectReportData _subjectReportData;

        //
        // Methods
        //
		public SubjectReportTemplate(int userId, int customerId, SubjectReportTemplateDataSet subjectReportTemplateDS)
		{
			_userId = userId;
			// Only the first template row is used; an empty table throws here.
			_thisRow = subjectReportTemplateDS.SubjectReportTemplate[0];
			_dataSet = subjectReportTemplateDS;
			_aliasProvider = new VariableAliasProvider(customerId, _thisRow.ProjectId, userId, VariableGroupCategory.ENCOUNTER, CollectionUtils.EMPTY_READONLY_ILIST);
			_aliasProvider.AllowExternalIntervalNumericCalculations = true;
			_aliasProvider.AllowExternalProjectSubjectNumericCalculations = true;
			_aliasProvider.AllowExternalSubjectNumericCalculations = true;

			// Built from Template, with "%POUND%" already turned back into "#", rather than from
			// the executable script; SetExecutableTemplate later replaces it with one built from
			// the generated JavaScript.
			_expression = new VariableExpression(_aliasProvider, "", Template, null);
			_expression.AllowDoubleQuotesInExpression = true;
			// Renames alias rows whose VariableAlias no longer matches CurrentVariableAlias and
			// rewrites the template text to the new names, which can in turn rebuild the
			// executable template.
			UpdateTemplateWithOutDatedDataExportNames();
		}

		/// <summary>
		/// Creates an unsaved template with id -1 and no expression; _expression stays null until
		/// ResetAliasRows or ValidateTemplate calls SetExecutableTemplate.
		/// </summary>
		public SubjectReportTemplate(int userId, int customerId, int projectId)
		{
			_userId = userId;
			_dataSet = new SubjectReportTemplateDataSet();
			_aliasProvider = new VariableAliasProvider(customerId, projectId, userId, VariableGroupCategory.ENCOUNTER, CollectionUtils.EMPTY_READONLY_ILIST);
			_aliasProvider.AllowExternalIntervalNumericCalculations = true;
			_aliasProvider.AllowExternalProjectSubjectNumericCalculations = true;
			_aliasProvider.AllowExternalSubjectNumericCalculations = true;
			SubjectReportTemplateDataSet.SubjectReportTemplateRow row = _dataSet.SubjectReportTemplate.NewSubjectReportTemplateRow();
			row.SubjectReportTemplateId = -1;
			row.ProjectId = projectId;
			row.LastUpdateUserId = _userId;
			_dataSet.SubjectReportTemplate.AddSubjectReportTemplateRow(row);
			_thisRow = row;
		}

        /// <summary>
        /// Forces the next ResetAliasRows to rebuild the expression and alias rows, and the next
        /// common-interval lookup to query each group's intervals again.
        /// </summary>
        public void Clear()
        {
            _intervalsByVariableGroupId.Clear();
            _expression = null;
            _hasTemplateChanged = true;
        }

        public SubjectReportTemplateDataSet DataSet
        {
            get { return _dataSet; }
        }

        public string DisplayName
		{
			get
			{
                return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.DisplayNameColumn);
			}
			set
			{
				DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.DisplayNameColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId);
			}
		}

        public bool IsExecutableTemplateNull
        {
            get
            {
                if (_thisRow == null)
                {
                    return false;    
                }
                return _thisRow.IsExecutableTemplateNull();
            }
        }

        public string ExecutableTemplate
        {
            get
            {
                // Lazily fills the executable column from the stored raw text the first time it
                // reads as null; SetExecutableTemplate writes the result back through the setter
                // below.
                if (DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableTemplateColumn) == null)
                {
                    SetExecutableTemplate(RawTemplate);
                }
                return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableTemplateColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableTemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId);
            }
        }

		/// <summary>
		/// Returns the live cache, not a copy, so changes made by callers affect
		/// GetCommonIntervalIds.
		/// </summary>
		public IDictionary IntervalsByVariableGroup
		{
			get { return _intervalsByVariableGroupId; }
		}

		/// <summary>
		/// Returns the column exactly as stored, with any "%POUND%" markers intact, unlike
		/// Template.
		/// </summary>
		public string RawTemplate
		{
			get
			{
                return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn);
			}
		}

		public SqlInt32 ProjectId
		{
			get
			{
                return DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.ProjectIdColumn);
			}

            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.ProjectIdColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId);
            }
		}

		/// <summary>
		/// Assigning another delegate changes where uncached interval ids come from; groups already
		/// in the cache are not queried again.
		/// </summary>
		public SelectIntervalsForVariableGroupDelegate SelectIntervalsForVariableGroupDelegate
		{
			get
			{
				return _selectIntervalsForVariableGroupDelegate;
			}
			set
			{
				_selectIntervalsForVariableGroupDelegate = value;
			}
		}

		public int SubjectReportTemplateId
		{
			// Reading .Value throws when the id column is null; the second constructor sets -1, so
			// a new template reads as -1 until an id is assigned.
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.SubjectReportTemplateIdColumn).Value; }
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.SubjectReportTemplateIdColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
		}

		public string TemplateForEditing
		{
			set { Template = value; }

			get
			{
				string text = Template;
				if (StringUtils.IsEmpty(text))
				{
					return "";
				}
				// fix up the temporary replacement at run time as the client will only allow html tags that contain <> characters
				// but as opposed to cymevik 1.5.0, we do not use <> for the SubjectReportTemplate
				// instead, as of cymevik 1.6.0, the <% %> are now just <%> - which, html tags will not validate against.
				// so now we will replace the <% with &lt;% and replace the %> with %&gt; so the Javascript still validates
				text = text.Replace("<%", "&lt;%");
				// Example: "<%x%>" becomes "&lt;%x%&gt;" for the editor, and the Template setter
				// turns it back.
				text = text.Replace("%>", "%&gt;");

				return text;
			}

		}

		public string Template
		{
			get
			{
				string template = DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn);
				if(template != null)
				{
					// Undoes the "%POUND%" marker the setter stores, so callers see literal "#"
					// characters.
					template = template.Replace("%POUND%", "#");
				}
				return template;
			}
			set
			{
                // Reverses TemplateForEditing's escaping first. The next call then swaps "#" for
                // "%POUND%" in text bounded by "%>" and "<%", keeping literal "#" there apart from
                // the "#" that prefixes export names. Template's getter and GetReport swap it
                // back.
                value = value.Replace("&lt;%", "<%");
                value = value.Replace("%&gt;", "%>");

                //replace the in between <% %> tags
				value = StringUtils.ReplaceStringBetweenTags(value, "%>", "<%", "#", "%POUND%", true, true);


				// SetStringValue reports whether the stored value changed, and the executable
				// template is rebuilt only then; setting identical text keeps the current
				// expression and change flag.
				bool changed = DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId);
				if (changed)
				{
					SetExecutableTemplate(value);
				}
			}
		}

        public SubjectReportData SubjectReportData
	    {
	        get { return _subjectReportData; }
	        set { _subjectReportData = value; }
	    }

	    protected VariableAliasProvider AliasProvider
		{
			set { _aliasProvider = value;}
		}

        /// <summary>
        /// SubjectReportData must be set before calling, because its VariableValues, Encounters and
        /// Medications are read unconditionally; the four names given to AddObject are the ones the
        /// script refers to.
        /// </summary>
        public string GetReport()
        {
            string script = SubjectReportTemplateUtils.CreateScriptForExecution(ExecutableTemplate);

            ScriptEvaluator evaluator = new ScriptEvaluator(ScriptLanguage.JAVASCRIPT, script, "");
            StringBuilderExt output = new StringBuilderExt();
            evaluator.AddObject("Output", output);
            evaluator.AddObject("variablePanel", new VariableValueProvider(_subjectReportData.VariableValues));
            evaluator.AddObject("ENCOUNTERS", _subjectReportData.Encounters);
            evaluator.AddObject("MEDICATIONS", _subjectReportData.Medications);
            try
            {                
                evaluator.Evaluate();
            }
            catch (Exception e)
            {
                // Any failure during evaluation is rethrown with the template id, the generated
                // script and the display name attached.
                throw new SubjectReportTemplateException(SubjectReportTemplateId, script, "An unhandled exception has occurred while processing the report: " + DisplayName, e);
            }

            // Turns "%POUND%" markers that came through from the template text back into literal
            // "#".
            output.Replace("%POUND%", "#");
            return output.ToString();
        }

		public void ResetAliasRows()
		{
            // Ensures an expression exists, for example after Clear or for a template made by the
            // second constructor.
            if (IsExecutableTemplateNull || _expression == null)
            {
                SetExecutableTemplate(RawTemplate);
            }

            if (_hasTemplateChanged)
            {
                // Alias rows are rebuilt from scratch. Plain aliases get
                // IsPartOfEncounterCollection false and variable references get true. An alias the
                // provider cannot resolve makes AddNewAliasRow throw, so ValidateTemplate should
                // pass first.
                DeleteAllAliasRows();

                IList aliases = _expression.GetAliases();
                IList variableReferenceAliases = _expression.GetVariableReferenceAliases();

                foreach (string currentAlias in aliases)
                {
                    Variable variable = _aliasProvider.GetVariableFromAlias(currentAlias);
                    AddNewAliasRow(currentAlias, variable, false);
                }

                foreach (string currentVariableReference in variableReferenceAliases)
                {
                    Variable variable = _aliasProvider.GetVariableFromAlias(currentVariableReference);
                    AddNewAliasRow(currentVariableReference, variable, true);
                }
            }
			// Interval rows are rebuilt on every call, even when the template has not changed.
			DeleteAllIntervalVariableGroupRows();
            SetIntervalVariableGroupRows();

		}

		public IList ValidateTemplate()
		{
			string template = Template;
			// With no script tags it returns the shared empty read-only list rather than a new
			// list, so callers must not add to the result.
			if (template == null || (template.IndexOf("<%") == -1 && template.IndexOf("%>") == -1))
            {
                // no expressions to test
                return CollectionUtils.EMPTY_READONLY_ILIST;
            }

			ArrayList errors = new ArrayList();
			//Is the the right number of opening and closing tags
            string tagError = SubjectReportTemplateUtils.ValidateScriptBlockTagsMatch(template);
            // A tag mismatch returns at once with that single error, and no alias or script checks
            // run.
            if(tagError != null)
            {
				errors.Add(tagError);
            	return errors;
			}

			//let's be sure the executable template has been created correctly
            if (IsExecutableTemplateNull || _expression == null)
            {
                SetExecutableTemplate(RawTemplate);
            }

			//check all the regular encounter aliases
			bool hasRegularEncounterVariables = false;
			IList aliases = _expression.GetAliases();
			
			foreach (string alias in aliases)
			{
                Variable variable = _aliasProvider.GetVariableFromAlias(alias);
                if (variable == null)
                {
                    errors.Add("Invalid Alias: " + alias);
                }
                else if (!variable.IsSystemVariable)
                {
                    // Only non-system ENCOUNTER variables make the common-interval check apply;
                    // system variables and other categories never do.
                    if (variable.CategoryId.Value == (int) VariableGroupCategory.ENCOUNTER)
                    {
                        hasRegularEncounterVariables = true;
                    }
                }
			}

			//check all the variable reference aliases
			IList variableReferenceAliases = _expression.GetVariableReferenceAliases();

			foreach (string variableReferenceAlias in variableReferenceAliases)
			{
				Variable variable = _aliasProvider.GetVariableFromAlias(variableReferenceAlias);
                if(variable == null)
                {
                    errors.Add("Invalid Alias: " + variableReferenceAlias);
                }
			}
			IList commonIntervalIds = CollectionUtils.EMPTY_READONLY_ILIST;
			if (hasRegularEncounterVariables)
			{
				commonIntervalIds = GetCommonIntervalIds();
			}

			// Example: groups with intervals {1,2,3} and {2,3,4} share {2,3} and pass, while
			// groups with {1} and {2} share nothing and add this error.
			if (hasRegularEncounterVariables && commonIntervalIds.Count == 0)
			{
				errors.Add("The encounter variables used do not have any common intervals among them");
			}

			// The script itself is checked only when every earlier check passed, against an empty
			// table of variable values.
			if (errors.Count == 0)
			{
				string err = ValidateExecutableExpression(_expression.VariableAliasProvider, ExecutableTemplate, new VariableValueProvider(new Hashtable()));
				if (!StringUtils.IsEmpty(err))
				{
					errors.Add(err);
				}
			}

			return errors;
		}

        /// <summary>
        /// Static, so any executable text can be checked against a given provider. It wraps the
        /// text for validation, allows semicolons as well as double quotes, and exposes Output,
        /// variablePanel, ENCOUNTERS and MEDICATIONS under the same names GetReport uses. It
        /// returns null rather than an empty string when Validate reports nothing.
        /// </summary>
        public static string ValidateExecutableExpression(VariableAliasProvider variableAliasProvider, string executableTemplate, object variableProvider)
        {	
            executableTemplate = SubjectReportTemplateUtils.CreateScriptForValidation(executableTemplate);
            VariableExpression expression = new VariableExpression(variableAliasProvider, "", executableTemplate, "");
            expression.AllowDoubleQuotesInExpression = true;
            expression.AllowSemiColonInExpression = true;
            IDictionary variables = new Hashtable();
            StringBuilderExt output = new StringBuilderExt();
            variables.Add("Output", output);			
			variables.Add("variablePanel", variableProvider);
            variables.Add("ENCOUNTERS", new EncounterCollection());
			variables.Add("MEDICATIONS", new MedicationCollection());

            string error = expression.Validate(false, variables);
            if (!StringUtils.IsEmpty(error))
            {
                return error;
            }
            return null;
        }

        //
        // Private and Protected Methods
        //
        private void AddIntervalListIntervalsByVariableGroup(Variable variable)
        {
        	// Null, system and non-ENCOUNTER variables add nothing to the cache.
        	if (variable == null || variable.IsSystemVariable || variable.CategoryId.Value != (int) VariableGroupCategory.ENCOUNTER)
            {
                return;
            }
            int variableGroupId = variable.VariableGroupId;
            IList intervalIds;
// ReSharper disable AssignNullToNotNullAttribute
            if (!_intervalsByVariableGroupId.Contains(variableGroupId))
// ReSharper restore AssignNullToNotNullAttribute
            {
            	// The delegate runs once per group id; later variables in the same group reuse the
            	// cached list.
            	intervalIds = _selectIntervalsForVariableGroupDelegate.Invoke(variableGroupId);
// ReSharper disable AssignNullToNotNullAttribute
                _intervalsByVariableGroupId.Add(variableGroupId, intervalIds);
// ReSharper restore AssignNullToNotNullAttribute
            }
        }

        /// <summary>
        /// Adds one row per interval id, each pointing at this template's current id, which is -1
        /// for an unsaved template.
        /// </summary>
        private void AddIntervalVariableGroupRows(int variableGroupId, IList intervalIds)
        {
			foreach (int intervalId in intervalIds)
			{
				SubjectReportTemplateDataSet.SubjectReportTemplateIntervalVariableGroupRow row = _dataSet.SubjectReportTemplateIntervalVariableGroup.NewSubjectReportTemplateIntervalVariableGroupRow();
				row.SubjectReportTemplateId = SubjectReportTemplateId;
				row.IntervalId = intervalId;
				row.VariableGroupId = variableGroupId;
				_dataSet.SubjectReportTemplateIntervalVariableGroup.AddSubjectReportTemplateIntervalVariableGroupRow(row);
			}
        }

        /// <summary>
        /// Throws CodeException when the alias did not resolve. System variables fill
        /// SystemVariableId and all others fill VariableId, and numeric calculations are flagged as
        /// intermediate.
        /// </summary>
        private void AddNewAliasRow(string alias, Variable aliasVariable, bool IsPartOfEncounterCollection)
        {
            if (aliasVariable == null)
            {
                throw new CodeException("Did not provide variable for data export name: " + alias);
            }
            SubjectReportTemplateDataSet.SubjectReportTemplateAliasRow newAliasRow = _dataSet.SubjectReportTemplateAlias.NewSubjectReportTemplateAliasRow();
            newAliasRow.SubjectReportTemplateId = SubjectReportTemplateId;
            if (aliasVariable.IsSystemVariable)
            {
            	newAliasRow.SystemVariableId = aliasVariable.VariableId;
            }
            else
            {
            	newAliasRow.VariableId = aliasVariable.VariableId;
			}
			newAliasRow.IsIntermediateVariable = (aliasVariable.VariableType == VariableType.NUMERIC_CALCULATION);
            newAliasRow.IsPartOfEncounterCollection = IsPartOfEncounterCollection;
            newAliasRow.VariableAlias = alias;
            _dataSet.SubjectReportTemplateAlias.AddSubjectReportTemplateAliasRow(newAliasRow);
        }

        private void DeleteAllAliasRows()
        {
			// Select() returns an array of current rows, so deleting inside the loop is allowed
			// and rows already deleted are skipped; Delete removes never-saved rows outright and
			// marks the rest for the adapter.
			foreach (SubjectReportTemplateDataSet.SubjectReportTemplateAliasRow row in _dataSet.SubjectReportTemplateAlias.Select())
			{
				row.Delete();
			}
        }

        private void DeleteAllIntervalVariableGroupRows()
        {
			foreach (SubjectReportTemplateDataSet.SubjectReportTemplateIntervalVariableGroupRow row in _dataSet.SubjectReportTemplateIntervalVariableGroup.Select())
			{
				row.Delete();
			}
        }

        private IList GetCommonIntervalIds()
        {
            // The cache is filled only when empty, so it reflects the aliases seen at first use
            // until Clear empties it.
            if (_intervalsByVariableGroupId.Count == 0)
            {
                PopulateIntervalListIntervalsByVariableGroup();
            }

            // Seeds with one group's list, then intersects with every group's list, the seed
            // included. Example: {1,2,3} and {2,3,4} give {1,2,3}, then {1,2,3}, then {2,3}. With
            // no encounter groups the result is empty.
            ArrayList commonElements = new ArrayList(GetOneVariableGroupsIntervalIds());
            foreach (IList intervalIds in _intervalsByVariableGroupId.Values)
            {
                commonElements = CollectionUtils.FindCommonElements(commonElements, new ArrayList(intervalIds));
            }
            return commonElements;
        }

        private IList GetOneVariableGroupsIntervalIds()
        {
            // Any one group's list works as the seed, because GetCommonIntervalIds intersects it
            // with all of them.
            if (_intervalsByVariableGroupId.Count > 0)
            {
                IList intervalIds = (IList) CollectionUtils.GetFirstElementFromDictionary(_intervalsByVariableGroupId);
                return intervalIds;
            }
            return CollectionUtils.EMPTY_READONLY_ILIST;
        }

        /// <summary>
        /// Compares each alias row's VariableAlias with its CurrentVariableAlias ignoring case,
        /// records old to new for each real rename and updates the row; two rows with the same old
        /// alias make Add throw, since ListDictionary rejects duplicate keys.
        /// </summary>
        private IDictionary UpdateAliasRowsAndReturnAliasChanges()
	    {
            IDictionary aliasUpdates = new ListDictionary();
            foreach (SubjectReportTemplateDataSet.SubjectReportTemplateAliasRow row in _dataSet.SubjectReportTemplateAlias)
            {
                string currentAlias = row.VariableAlias;
                string updatedAlias = row.CurrentVariableAlias;
                if (!StringUtils.IsEqualIgnoreCase(currentAlias, updatedAlias))
                {
                    aliasUpdates.Add(currentAlias, updatedAlias);
                    row.VariableAlias = row.CurrentVariableAlias;
                }
            }
            return aliasUpdates;

	    }

        private void PopulateIntervalListIntervalsByVariableGroup()
        {
			IList aliases = _expression.GetAliases();
			foreach (string alias in aliases)
			{
				Variable variable = _aliasProvider.GetVariableFromAlias(alias);
				AddIntervalListIntervalsByVariableGroup(variable);
			}
        }

        private void SetExecutableTemplate(string rawTemplate)
        {
            // change the raw template into executable code by mapping the element tags (tags that follow Regular Expression Syntax, i.e. [a-z]+[1-9]+
            // into properly formated arithmetic (ie Math.round) 
            string executableTemplate = SubjectReportTemplateUtils.BuildJavascript(rawTemplate);
            // Rebuilt against the current alias provider; the expression's ExecutableExpression,
            // not BuildJavascript's output, is what gets stored.
            _expression = new VariableExpression(_aliasProvider, "", executableTemplate, null);
            _expression.AllowDoubleQuotesInExpression = true;
            // Tells ResetAliasRows to rebuild the alias rows for this new expression.
            _hasTemplateChanged = true;
            string executableExpression = _expression.ExecutableExpression;
            ExecutableTemplate = executableExpression;
        }

        private void SetIntervalVariableGroupRows()
        {
            IList variableGroupIds = new ArrayList();

            IList aliases = _expression.GetAliases();
            foreach (string alias in aliases)
            {
                Variable variable = _aliasProvider.GetVariableFromAlias(alias);
                // Expects every alias to resolve, since a null variable throws on this line; group
                // ids are collected without duplicates.
                if(!variable.IsSystemVariable && variable.CategoryId.Value == (int) VariableGroupCategory.ENCOUNTER)
                {
                	int variableGroupId = variable.VariableGroupId;
                	if (!variableGroupIds.Contains(variableGroupId))
                    {
                        variableGroupIds.Add(variableGroupId);
                    }
                }
            }

            // Every group gets the same common interval list, so 2 groups sharing {2,3} yield 4
            // rows.
            IList commonIntervalIds = GetCommonIntervalIds();
            foreach (int variableGroupId in variableGroupIds)
            {
                AddIntervalVariableGroupRows(variableGroupId, commonIntervalIds);
            }

        }

	    private void UpdateTemplateWithOutDatedDataExportNames()
		{
			IDictionary newAliasHash = UpdateAliasRowsAndReturnAliasChanges();
			foreach (DictionaryEntry aliasChange in newAliasHash)
			{
				string oldExportName = (string) aliasChange.Key;
				string newExportName = (string) aliasChange.Value;
				UpdateExpressionsWithNewExportName(oldExportName, newExportName);
			}
		}

        private void UpdateExpressionsWithNewExportName(string oldExportName, string newExportName)
        {
            // Skips empty names and exact matches; the caller has already dropped names equal
            // ignoring case.
            if (StringUtils.IsEmpty(oldExportName) || oldExportName == newExportName)
            {
                return;
            }
            // Replaces the old export name in the readable template with "#" plus the new name;
            // assigning Template then re-encodes it and, if the text changed, rebuilds the
            // executable template.
            string updatedTemplate = NumericCalculationUtils.ReplaceExportNameWithString(Template, oldExportName, "#" + newExportName);
            Template = updatedTemplate;
        }
    }
}
