/*
 * Holds one subject report template as the first row of a typed DataSet and turns its
 * HTML-with-script text into executable JavaScript, the alias rows it depends on, and an evaluated
 * report. Text properties read and write row columns through DataSetUtils, stamping
 * LastUpdateUserId with the caller's user id. Setting Template or HeaderTemplate rebuilds a
 * VariableExpression and the executable column, which raises a shared changed flag. ResetAliasRows
 * then rewrites the alias rows and interval-variable-group rows from the expressions' aliases and
 * lowers the flag. ValidateTemplate checks tags, aliases and interval coverage, while GetReport
 * runs the script against SubjectReportData, which must be assigned first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using CymeVik.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Business.Reports;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Pdf;
using System.Data;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
	public class SubjectReportTemplate : IPdfOptions, IPdfHeader, IPdfFooter
	{
			/// <summary>
			/// Cache from variable group id to the interval ids that the select delegate returns
			/// for that group. It is filled only when empty, by
			/// PopulateIntervalListIntervalsByVariableGroup. Clear empties it, and so does
			/// GetCommonIntervalIds whenever the changed flag is raised, so it follows the aliases
			/// of the latest expressions.
			/// </summary>
			private readonly IDictionary
			<int, IList
			<int>> _intervalsByVariableGroupId = new Dictionary
			<int, IList
			<int>>();
			/// <summary>
			/// Resolves aliases to Variables for expression building, validation and alias rows. It
			/// must exist before any template text is set, because the Template and HeaderTemplate
			/// setters build a VariableExpression with it.
			/// </summary>
			private VariableAliasProvider _aliasProvider;
			private readonly int _customerId;
			private readonly SubjectReportTemplateDataSet _dataSet;

		  /// <summary>
		  /// Parsed body expression. It stays null until SetExpressionAndExecutableTemplate runs,
		  /// and ResetAliasRows and ValidateTemplate build it on demand. _headerExpression below
		  /// plays the same part for the header.
		  /// </summary>
		  private VariableExpression _expression;
			private VariableExpression _headerExpression;
			/// <summary>
			/// Raised each time either expression is rebuilt and by Clear, and lowered only at the
			/// end of ResetAliasRows. While it is raised, ResetAliasRows regenerates the alias and
			/// interval rows, and GetCommonIntervalIds discards the interval cache.
			/// </summary>
			private bool _hasTemplateThatCanUseVariablesChanged;
			private readonly int _userId;
			private readonly SubjectReportTemplateDataSet.SubjectReportTemplateRow _thisRow;
			/// <summary>
			/// Source of interval ids per variable group, defaulting to IntervalManager. It can be
			/// replaced through the public property and is called once for each group id missing
			/// from the cache.
			/// </summary>
			private SelectIntervalsForVariableGroupDelegate _selectIntervalsForVariableGroupDelegate = IntervalManager.SelectIntervalsForVariableGroup;
			private SubjectReportData _subjectReportData;		
		
		#region Constructors

			/// <summary>
			/// Wraps an existing template loaded into the given dataset. Row 0 of the
			/// SubjectReportTemplate table becomes this template, so the table must hold at least
			/// one row.
			/// </summary>
			public SubjectReportTemplate(int userId, int customerId, SubjectReportTemplateDataSet subjectReportTemplateDs)
			{
				_userId = userId;
				_customerId = customerId;
				_thisRow = subjectReportTemplateDs.SubjectReportTemplate[0];

				_dataSet = subjectReportTemplateDs;
				// The alias provider is created before the alias update below. That update may
				// assign Template and HeaderTemplate, whose setters build expressions with this
				// provider.
				_aliasProvider = new VariableAliasProvider(customerId, _thisRow.ProjectId, userId, CalculableEntityType.SubjectReport, CollectionUtils.EmptyReadonlyIlist);

				_aliasProvider.AllowExternalIntervalNumericCalculations = true;
				_aliasProvider.AllowExternalProjectSubjectNumericCalculations = true;
				_aliasProvider.AllowExternalSubjectNumericCalculations = true;

				// Compares each stored alias with its current name and, if any differ, rewrites
				// the template text to use the new names.
				UpdateTemplateWithOutDatedDataExportNames();
			}

			//Used when: Add or Copy a new template record.
			public SubjectReportTemplate(int userId, int customerId, int projectId)
			{
				_userId = userId;
				_customerId = customerId;

				_dataSet = new SubjectReportTemplateDataSet();
				_aliasProvider = new VariableAliasProvider(customerId, projectId, userId, CalculableEntityType.SubjectReport, CollectionUtils.EmptyReadonlyIlist);
				_aliasProvider.AllowExternalIntervalNumericCalculations = true;
				_aliasProvider.AllowExternalProjectSubjectNumericCalculations = true;
				_aliasProvider.AllowExternalSubjectNumericCalculations = true;

				// New row with the placeholder id -1. Alias and interval rows created later copy
				// SubjectReportTemplateId, so they carry -1 as well until the id is replaced.
				SubjectReportTemplateDataSet.SubjectReportTemplateRow row = _dataSet.SubjectReportTemplate.NewSubjectReportTemplateRow();

				row.SubjectReportTemplateId = -1;
				row.ProjectId = projectId;
				row.LastUpdateUserId = _userId;

				_dataSet.SubjectReportTemplate.AddSubjectReportTemplateRow(row);
				_thisRow = row;
        // ApplyDefaults receives this object through IPdfOptions, whose properties here read and
        // write _thisRow, so the row must be assigned first.
        PdfDocument.ApplyDefaults((IPdfOptions)this);
      }
		#endregion

			#region Public Properties

			/// <summary>
			/// Set-only. A new provider affects only expressions built after the assignment. Copy
			/// uses it to hand its provider to the clone before the templates are set.
			/// </summary>
			public VariableAliasProvider AliasProvider
			{
				set { _aliasProvider = value; }
			}

			public bool AvailableToSubjects
			{
				// Stored as a boolean column. Every setter in this class also passes
				// LastUpdateUserIdColumn and _userId so DataSetUtils can record the editing user.
				get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.SubjectReportTemplate.AvailableToSubjectsColumn);  }
        set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.SubjectReportTemplate.AvailableToSubjectsColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			/// <summary>
			/// Exposes the whole dataset, including the alias and interval-variable-group tables
			/// that ResetAliasRows rewrites.
			/// </summary>
			public SubjectReportTemplateDataSet DataSet
			{
				get { return _dataSet; }
			}

			public string DisplayName
			{
        get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.DisplayNameColumn); }
        set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.DisplayNameColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public string Description
			{
        get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.DescriptionColumn); }
        set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.DescriptionColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			/// <summary>
			/// True when raw header text exists but its compiled form has not been stored;
			/// ResetAliasRows uses this to trigger a rebuild. A null row gives false.
			/// </summary>
			public bool IsExecutableHeaderTemplateNullButHeaderTemplateIsNot
			{
				get
				{
					if(_thisRow == null)
						return false;

					return (_thisRow.IsHeaderTemplateNull() == false) && (_thisRow.IsExecutableHeaderTemplateNull());
				}
			}

			public bool IsExecutableTemplateNull
			{
				get
				{
					if(_thisRow == null)
						return false;

					return _thisRow.IsExecutableTemplateNull();
				}
			}

			/// <summary>
			/// Compiled JavaScript for the body. A null column is filled lazily from RawTemplate.
			/// The fill also rebuilds _expression and raises the changed flag, so a plain read can
			/// cause alias rows to be regenerated later.
			/// </summary>
			public string ExecutableTemplate
			{
				get
				{
					if(DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableTemplateColumn) == null)
					{
            string executableTemplate = this.RawTemplate;
					SetExpressionAndExecutableTemplate(executableTemplate);
					}

					return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableTemplateColumn);
				}
				set
				{
					DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableTemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId);
				}
			}

			/// <summary>
			/// Same lazy fill as ExecutableTemplate, but it reads RawHeaderTemplate and fills the
			/// header column and _headerExpression.
			/// </summary>
			public string ExecutableHeaderTemplate
			{
				get
				{
					if(DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableHeaderTemplateColumn) == null)
					{
						SetHeaderExpressionAndExecutableHeaderTemplate(this.RawHeaderTemplate);
					}
					return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableHeaderTemplateColumn);
				}
				set
				{
					DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.ExecutableHeaderTemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId);
				}
			}

			public string FooterHeight
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.FooterHeightColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.FooterHeightColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}


			/// <summary>
			/// Enums are stored as their int values. The cast back does no range check, so an
			/// unknown id comes through as an unnamed enum value.
			/// </summary>
			public HorizontalTextAlign FooterHorizontalTextAlignment
			{
				get { return (HorizontalTextAlign)DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.FooterHorizontalTextAlignmentIdColumn); }
				set { DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.FooterHorizontalTextAlignmentIdColumn, (int)value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public string FooterTemplate
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.FooterTemplateColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.FooterTemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public string HeaderHeight
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.HeaderHeightColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.HeaderHeightColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			/// <summary>
			/// Returns the cache dictionary itself, not a copy, so callers see later fills and
			/// clears.
			/// </summary>
			public IDictionary<int, IList<int>> IntervalsByVariableGroup
			{	get { return _intervalsByVariableGroupId; }}

			public string MarginBottom
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginBottomColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginBottomColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public string MarginLeft
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginLeftColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginLeftColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public string MarginRight
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginRightColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginRightColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public string MarginTop
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginTopColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.MarginTopColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			//The raw html in its unexecuted format
			public string RawHeaderTemplate
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.HeaderTemplateColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.HeaderTemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			/// <summary>
			/// Raw column access. Unlike Template, it does no %POUND% conversion and no expression
			/// rebuild.
			/// </summary>
			public string RawTemplate
			{
				get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn); }
				set { DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public PageOrientation PageOrientation
			{
				get { return (PageOrientation) DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.PageOrientationIdColumn); }
				set { DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.PageOrientationIdColumn, (int)value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public PageSize PageSize
			{
        get { return (PageSize)DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.PageSizeIdColumn); }
        set { DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.PageSizeIdColumn, (int)value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public int ProjectId
			{
				get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.ProjectIdColumn); }
				set { DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.ProjectIdColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

			public SelectIntervalsForVariableGroupDelegate SelectIntervalsForVariableGroupDelegate
			{
				get { return _selectIntervalsForVariableGroupDelegate; }
				set { _selectIntervalsForVariableGroupDelegate = value; }
			}

			public int SubjectReportTemplateId
			{
				get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.SubjectReportTemplate.SubjectReportTemplateIdColumn); }
				set { DataSetUtils.SetIntValue(_thisRow, _dataSet.SubjectReportTemplate.SubjectReportTemplateIdColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId); }
			}

      /// <summary>
      /// For Editing. Replace &lt;% and %&gt; so that the client can send the template text on save
      /// and the app server thinks it is html
      /// </summary>
			public string TemplateForEditing
			{
				// The getter escapes script tags on top of the '#' that Template restores. The
				// setter goes straight to Template, whose preprocessing turns &lt;% and %&gt; back
				// into script tags.
				get { return PreProcessReportTemplateForEditingGet(this.Template); }
				set { this.Template = value; }
			}

			public string Template
			{
				// Reads restore '#' from the %POUND% token. Writes are encoded by
				// PreProcessReportTemplateSet and, when SetStringValue returns true, rebuild
				// _expression and ExecutableTemplate. A false return leaves both as they were.
				get { return PreProcessReportTemplateGet(DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn)); }
				set
				{
					value = PreProcessReportTemplateSet(value);
					if(DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.TemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId))
						SetExpressionAndExecutableTemplate(value);
				}
			}

			public string HeaderTemplate
			{
				get { return PreProcessReportTemplateGet(DataSetUtils.GetStringValue(_thisRow, _dataSet.SubjectReportTemplate.HeaderTemplateColumn)); }
				set
				{
					// Same encoding and conditional rebuild as Template, applied to the header
					// column and _headerExpression.
					value = PreProcessReportTemplateSet(value);

					if(DataSetUtils.SetStringValue(_thisRow, _dataSet.SubjectReportTemplate.HeaderTemplateColumn, value, _dataSet.SubjectReportTemplate.LastUpdateUserIdColumn, _userId))

						SetHeaderExpressionAndExecutableHeaderTemplate(value);
				}
			}

			#endregion //Public Properties

			#region Public Methods

			/// <summary>
			/// Drops the interval cache and both parsed expressions and raises the changed flag.
			/// The next ResetAliasRows, ValidateTemplate or GetCommonIntervalIds then rebuilds from
			/// the stored raw text.
			/// </summary>
			public void Clear()
			{
				_intervalsByVariableGroupId.Clear();
				_expression = null;
				_headerExpression = null;
				_hasTemplateThatCanUseVariablesChanged = true;
			}

			public SubjectReportTemplate Copy()
			{
				// The clone starts as a new row with id -1 in its own dataset. The alias provider
				// is passed before HeaderTemplate and Template, so the clone's setters build its
				// expressions with the source's provider. Template values read here have '#'
				// restored and are re-encoded by the clone's setters. Alias and interval rows are
				// left for a later ResetAliasRows on the clone.
				SubjectReportTemplate copy = new SubjectReportTemplate(_userId, _customerId, _thisRow.ProjectId);
				copy.AliasProvider = _aliasProvider;
				copy.AvailableToSubjects = AvailableToSubjects;
				copy.Description = Description;
				copy.DisplayName = DisplayName;
				copy.FooterHeight = FooterHeight;
				copy.FooterHorizontalTextAlignment = FooterHorizontalTextAlignment;
				copy.FooterTemplate = FooterTemplate;
				copy.HeaderHeight = HeaderHeight;
				copy.HeaderTemplate = HeaderTemplate;
				copy.MarginBottom = MarginBottom;
				copy.MarginLeft = MarginLeft;
				copy.MarginRight = MarginRight;
				copy.MarginTop = MarginTop;
				copy.PageOrientation = PageOrientation;
				copy.PageSize = PageSize;
				copy.Template = Template;

				return copy;
			}

			public static string PreProcessReportTemplateForEditingGet(string value)
			{
				if(StringUtils.IsEmpty(value))
					return "";

				// Script tags are shown as &lt;% and %&gt; so the editor round-trips the template
				// as plain HTML. Null or empty input gives "" here, not null.
				value = value.Replace("<%", "&lt;%");
				value = value.Replace("%>", "%&gt;");

				return value;
			}

			/// <summary>
			/// Turns the stored %POUND% token back into '#'. Null stays null.
			/// </summary>
			public static string PreProcessReportTemplateGet(string value)
			{
				if(value != null)
					return value.Replace("%POUND%", "#");
				return null;
			}

			/// <summary>
			/// Reverses the editing escapes, then has StringUtils.ReplaceStringBetweenTags swap '#'
			/// for the %POUND% token, with '%&gt;' and '&lt;%' as the bounding tags. Null or empty
			/// input is returned unchanged. Example: '&amp;lt;% x %&amp;gt;' becomes '&lt;% x
			/// %&gt;' before the '#' step.
			/// </summary>
			public static string PreProcessReportTemplateSet(string value)
			{
				if(String.IsNullOrEmpty(value))
					return value;
				string s = value.Replace("&lt;%", "<%");
				s = s.Replace("%&gt;", "%>");
				s = StringUtils.ReplaceStringBetweenTags(s, "%>", "<%", "#", "%POUND%", true, true);
				return s;
			}

			#region Report Execution
			/// <summary>
			/// Supplies the report variables, encounters and medications that GetReport binds into
			/// the script. It must be set before GetReport is called with non-empty text.
			/// </summary>
			public SubjectReportData SubjectReportData
			{
				get { return _subjectReportData; }
				set { _subjectReportData = value; }
			}

		  /// <summary>
		  /// Returns the evaluated report
		  /// </summary>
		  /// <param name="executableTemplate">The template to execute</param>
		  /// <returns></returns>
		  public string GetReport(string executableTemplate)
			{
				// Null or empty text returns an empty string without touching SubjectReportData.
				if(string.IsNullOrEmpty(executableTemplate))
					return "";
				// The executable text is wrapped by CreateScriptForExecution and evaluated as
				// JavaScript. The script writes into the bound Output buffer and reads
				// variablePanel, ENCOUNTERS and MEDICATIONS, the same four names that
				// ValidateExecutableExpression binds with empty data.
				string script = SubjectReportTemplateUtils.CreateScriptForExecution(executableTemplate);
				ScriptEvaluator scriptEvaluator = new ScriptEvaluator(ScriptLanguage.JavaScript, script, "");

				StringBuilderExt report = new StringBuilderExt();

				scriptEvaluator.AddObject("Output", report);
				scriptEvaluator.AddObject("variablePanel", new ReportVariableProvider(_subjectReportData.ReportVariables));
				scriptEvaluator.AddObject("ENCOUNTERS", _subjectReportData.Encounters);
				scriptEvaluator.AddObject("MEDICATIONS", _subjectReportData.Medications);

				try
				{
					scriptEvaluator.Evaluate();
				}
				catch(Exception exception)
				{
					// Any evaluation failure is rethrown as a SubjectReportTemplateException. It
					// carries the template id, the generated script and an ErrorProcessingReport
					// message naming the template.
					string errorMessage = "An unhandled exception has occurred while processing the report: " + this.DisplayName;
					ValidationMessage validationMessage = new ValidationMessage("ErrorProcessingReport", this.DisplayName);
					throw new SubjectReportTemplateException(SubjectReportTemplateId, script, errorMessage, exception, validationMessage);
				}
				// The output may still hold the %POUND% token that was stored in the template's
				// HTML, so it is turned back into '#' before returning.
				report.Replace("%POUND%", "#");
				return report.ToString();
			}

			#endregion //Report Execution

			public void ResetAliasRows()
			{
				// If either compiled column is missing, both expressions are rebuilt from raw
				// text. This also raises the changed flag, so the block below runs too.
				if(IsExecutableTemplateNull || IsExecutableHeaderTemplateNullButHeaderTemplateIsNot)
				{
					SetExpressionAndExecutableTemplate(RawTemplate);
					SetHeaderExpressionAndExecutableHeaderTemplate(RawHeaderTemplate);
				}
				// Regeneration is all or nothing: every alias row is deleted and recreated from
				// the current expressions. Direct aliases are stored with
				// isPartOfEncounterCollection false and variable-reference aliases with true, so
				// an alias found in both sets gets two rows. An alias that does not resolve makes
				// AddNewAliasRow throw, and the flag stays raised.
				if (_hasTemplateThatCanUseVariablesChanged)
        {
					DeleteAllAliasRows();

					if (_expression == null)
					{
						SetExpressionAndExecutableTemplate(this.RawTemplate);
					}
					if(_headerExpression == null)
					{
						SetHeaderExpressionAndExecutableHeaderTemplate(this.RawHeaderTemplate);
					}
					HashSet<string> aliases = _expression.GetAliases();
					HashSet<string> intermediateAliases = _expression.GetVariableReferenceAliases();

					if(_headerExpression != null)
					{
						AddElementsToHashSet(aliases, _headerExpression.GetAliases());
						AddElementsToHashSet(intermediateAliases, _headerExpression.GetVariableReferenceAliases());
					}

					foreach(string s in aliases)
					{
						Variable aliasVariable = _aliasProvider.GetVariableFromAlias(s);
						AddNewAliasRow(s, aliasVariable, false);
					}

					foreach(string s in intermediateAliases)
					{
						Variable aliasVariable = _aliasProvider.GetVariableFromAlias(s);
						AddNewAliasRow(s, aliasVariable, true);
					}

					// Runs after the alias loops, which have already thrown for any alias that
					// does not resolve, so SetIntervalVariableGroupRows can use each body alias's
					// Variable directly. The flag is still raised here, so GetCommonIntervalIds
					// inside it refills the interval cache.
					DeleteAllIntervalVariableGroupRows();
					SetIntervalVariableGroupRows();
					_hasTemplateThatCanUseVariablesChanged = false;
				}
			}

		  /// <summary>
		  /// Collects errors instead of throwing. A body with neither '&lt;%' nor '%&gt;' yields no
		  /// errors, and this early exit looks only at Template, not HeaderTemplate. A tag mismatch
		  /// is returned alone, before any alias work.
		  /// </summary>
		  public List<ValidationMessage> ValidateTemplate()
			{
				List<ValidationMessage> errors = new List<ValidationMessage>();
				string content = this.Template;
				if(content == null || (content.IndexOf("<%", StringComparison.Ordinal) == -1 && content.IndexOf("%>", StringComparison.Ordinal) == -1))
					return errors;

				ValidationMessage validationMessage = SubjectReportTemplateUtils.ValidateScriptBlockTagsMatch(content)?.ToValidationMessage();
				if(validationMessage != null)
				{
					errors.Add(validationMessage);
					return errors;
				}

				if(_expression == null)
				{
					SetExpressionAndExecutableTemplate(this.RawTemplate);
				}
				if(_headerExpression == null)
				{
					SetHeaderExpressionAndExecutableHeaderTemplate(this.RawHeaderTemplate);
				}

				// Set when a non-system variable in the Interval category is used. Such templates
				// need at least one interval shared by all their interval variable groups, which
				// is checked after the alias loops.
				bool containsEncounterVariables = false;
				HashSet<string> aliases = _expression.GetAliases();
				if(_headerExpression != null)
				{
					AddElementsToHashSet(aliases, _headerExpression.GetAliases());
				}
				foreach(string alias in aliases)
				{
					Variable aliasVariable = _aliasProvider.GetVariableFromAlias(alias);
					if(aliasVariable == null)
						errors.Add(new ValidationMessage("InvalidAlias", alias));
					else if(!aliasVariable.IsSystemVariable && aliasVariable.CategoryId == ((int)VariableGroupCategory.Interval))
						containsEncounterVariables = true;
				}

				HashSet<string> intermediateAliases = _expression.GetVariableReferenceAliases();
				if(_headerExpression != null)
				{
					AddElementsToHashSet(intermediateAliases, _headerExpression.GetVariableReferenceAliases());
				}
				foreach(string alias in intermediateAliases)
				{
					Variable aliasVariable = _aliasProvider.GetVariableFromAlias(alias);
					if(aliasVariable == null)
						errors.Add(new ValidationMessage("InvalidAlias", alias));
				}

				if(containsEncounterVariables)
				{
					IList<int> intervalIds = GetCommonIntervalIds();
					if(intervalIds == null || intervalIds.Count == 0)
					{
						errors.Add(new ValidationMessage("EncounterVariablesWithoutCommonIntervals"));
					}
				}

				// Script-level validation runs only after the earlier checks pass, using an empty
				// ReportVariable dictionary as the variable provider. The header is checked only
				// when the body produced no messages.
				if(errors.Count == 0)
				{
					List<ValidationMessage> validationMessages;

					validationMessages = ValidateExecutableExpression(_aliasProvider, ExecutableTemplate, new ReportVariableProvider(new Dictionary<int, ReportVariable>()));
					if(validationMessages.Count > 0)
						errors.AddRange(validationMessages);
					if(errors.Count == 0 && _headerExpression != null)
					{
						validationMessages = ValidateExecutableExpression(_aliasProvider, ExecutableHeaderTemplate, new ReportVariableProvider(new Dictionary<int, ReportVariable>()));
						if(validationMessages.Count > 0)
							errors.AddRange(validationMessages);
					}
				}
				return errors;
			}

			/// <summary>
			/// Static, so it can check any executable text against a given alias provider. The text
			/// is wrapped by CreateScriptForValidation and parsed with double quotes and semicolons
			/// allowed. ValidateSubjectReport then runs with a fresh output buffer and empty
			/// encounter and medication collections, bound under GetReport's names. Its errors are
			/// converted to ValidationMessage objects, so an empty list means no problems were
			/// found.
			/// </summary>
			public static List<ValidationMessage> ValidateExecutableExpression(VariableAliasProvider variableAliasProvider, string executableTemplate, object variableProvider)
			{
				executableTemplate = SubjectReportTemplateUtils.CreateScriptForValidation(executableTemplate);

				VariableExpression expression = new VariableExpression(variableAliasProvider, "", executableTemplate, "");
				expression.AllowDoubleQuotesInExpression = true;
				expression.AllowSemiColonInExpression = true;

				IDictionary scriptArguments = new ListDictionary();
				StringBuilderExt stringBuilder = new StringBuilderExt();
				scriptArguments.Add("Output", stringBuilder);
				scriptArguments.Add("variablePanel", variableProvider);
				scriptArguments.Add("ENCOUNTERS", new EncounterCollection());
				scriptArguments.Add("MEDICATIONS", new MedicationCollection());
				return expression.ValidateSubjectReport(scriptArguments).ConvertAll(e => e.ToValidationMessage());
			}

			#endregion //Public Methods

			#region Private Methods

			/// <summary>
			/// Merges setToAdd into setToAddTo in place. HashSet ignores duplicates.
			/// </summary>
			private static void AddElementsToHashSet(HashSet<string> setToAddTo, IEnumerable<string> setToAdd)
			{
				foreach(string s in setToAdd)
					setToAddTo.Add(s);
			}

		/// <summary>
		/// Skips null, system and non-Interval variables. For the rest, the delegate is called only
		/// for group ids not yet cached, so several aliases in one group cost a single lookup.
		/// </summary>
		private void AddIntervalListIntervalsByVariableGroup(Variable variable)
		{
			if((variable == null) || (variable.IsSystemVariable == true) || (variable.CategoryId != (int)VariableGroupCategory.Interval))
				return;
			int variableGroupId = variable.VariableGroupId;
			if(_intervalsByVariableGroupId.ContainsKey(variableGroupId) == false)
			{
				IList<int> intervalIdList = this.SelectIntervalsForVariableGroupDelegate(variableGroupId);
				_intervalsByVariableGroupId.Add(variableGroupId, intervalIdList);
			}
    }

			/// <summary>
			/// Adds one row per interval id for the given group, stamped with the current
			/// SubjectReportTemplateId. Example: ids {2, 3} for group 5 give the rows (5, 2) and
			/// (5, 3).
			/// </summary>
			private void AddIntervalVariableGroupRows(int variableGroupId, IEnumerable<int> intervalIds)
      {
				foreach(int intervalId in intervalIds)
        {
					SubjectReportTemplateDataSet.SubjectReportTemplateIntervalVariableGroupRow intervalVariableGroupRow = _dataSet.SubjectReportTemplateIntervalVariableGroup.NewSubjectReportTemplateIntervalVariableGroupRow();
					intervalVariableGroupRow.SubjectReportTemplateId = this.SubjectReportTemplateId;
					intervalVariableGroupRow.IntervalId = intervalId;
					intervalVariableGroupRow.VariableGroupId = variableGroupId;
					_dataSet.SubjectReportTemplateIntervalVariableGroup.AddSubjectReportTemplateIntervalVariableGroupRow(intervalVariableGroupRow);
        }
      }

      /// <summary>
      /// Add a row to the dataset that represents an alias for the new Report Template
      /// </summary>
			private void AddNewAliasRow(string alias, Variable aliasVariable, bool isPartOfEncounterCollection)
			{
				// Unlike ValidateTemplate, which only records a message, an unresolved alias here
				// is an exception carrying an InvalidAlias message.
				if(aliasVariable == null)
				{
					string message = "Could not find variable for alias: " + alias;
					ValidationMessage validationMessage = new ValidationMessage("InvalidAlias", alias);
					throw new CymeVikException(message, validationMessage);
				}
				SubjectReportTemplateDataSet.SubjectReportTemplateAliasRow aliasRow = _dataSet.SubjectReportTemplateAlias.NewSubjectReportTemplateAliasRow();
				aliasRow.SubjectReportTemplateId = this.SubjectReportTemplateId;

				// System variables go into SystemVariableId and all others into VariableId, so
				// each row fills exactly one of the two columns.
				if(aliasVariable.IsSystemVariable)
					aliasRow.SystemVariableId = aliasVariable.VariableId;
				else
					aliasRow.VariableId = aliasVariable.VariableId;

				// IsIntermediateVariable follows the variable type alone (NumericCalculation),
				// whichever alias set the row came from.
				aliasRow.IsIntermediateVariable = aliasVariable.VariableType == VariableType.NumericCalculation;

				aliasRow.IsPartOfEncounterCollection = isPartOfEncounterCollection;
				aliasRow.VariableAlias = alias;
				_dataSet.SubjectReportTemplateAlias.AddSubjectReportTemplateAliasRow(aliasRow);
			}

			private void DeleteAllAliasRows()
			{
				// Select() returns an array snapshot of the rows, so deleting inside the loop does
				// not change the collection being enumerated. Delete removes rows that were only
				// added and marks loaded rows as deleted for the next save.
				foreach(SubjectReportTemplateDataSet.SubjectReportTemplateAliasRow aliasRow in _dataSet.SubjectReportTemplateAlias.Select())
					aliasRow.Delete();
			}

			private void DeleteAllIntervalVariableGroupRows()
			{
				foreach(SubjectReportTemplateDataSet.SubjectReportTemplateIntervalVariableGroupRow intervalVariableGroupRow in _dataSet.SubjectReportTemplateIntervalVariableGroup.Select())
					intervalVariableGroupRow.Delete();
			}

			/// <summary>
			/// Reduces the interval lists of every cached variable group to the ids they share. The
			/// cache is emptied while the changed flag is raised and refilled from body and header
			/// aliases when empty. The first group's list seeds the result, which is then passed
			/// through CollectionUtils.FindCommonElements with each list, the first included. With
			/// no interval variables, the cache stays empty and the result is an empty list.
			/// </summary>
			private IList<int> GetCommonIntervalIds()
			{
				if (_hasTemplateThatCanUseVariablesChanged)
        {
					_intervalsByVariableGroupId.Clear();
				}	
				if(_intervalsByVariableGroupId.Count == 0)
				{
					PopulateIntervalListIntervalsByVariableGroup();
				}

				List<int> commonIntervalIds = new List<int>(GetOneVariableGroupsIntervalIds());

				foreach(IList<int> value in _intervalsByVariableGroupId.Values)
					commonIntervalIds = CollectionUtils.FindCommonElements(commonIntervalIds, new List<int>(value));

				return commonIntervalIds;
			}

			/// <summary>
			/// Seed for the shared-id search. It takes whichever value
			/// CollectionUtils.GetFirstValueFromGenericDictionay returns, or an empty list when the
			/// cache is empty.
			/// </summary>
			private IList<int> GetOneVariableGroupsIntervalIds()
			{
				if(_intervalsByVariableGroupId.Count > 0)
				{
					return CollectionUtils.GetFirstValueFromGenericDictionay(_intervalsByVariableGroupId);
				}
				else
					return new List<int>();
			}

			/// <summary>
			/// Walks every alias row and compares the stored VariableAlias with
			/// CurrentVariableAlias, ignoring case. A difference rewrites the row and records old
			/// to new. The map ignores case, so the first change recorded for an old alias wins.
			/// Example: stored 'WT' with current 'Weight' gives {WT: Weight}, while 'wt' against
			/// 'WT' is not a change.
			/// </summary>
			private Dictionary<string, string> UpdateAliasRowsAndReturnAliasChanges()
			{
				Dictionary<string, string> aliasChanges = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach(SubjectReportTemplateDataSet.SubjectReportTemplateAliasRow row in _dataSet.SubjectReportTemplateAlias)
				{
					string oldAlias = row.VariableAlias;
					string newAlias = row.CurrentVariableAlias;
					if(StringUtils.IsEqualIgnoreCase(oldAlias, newAlias) == false)
					{
						row.VariableAlias = row.CurrentVariableAlias;

						if(aliasChanges.ContainsKey(oldAlias) == false)
						{
							aliasChanges.Add(oldAlias, newAlias);
						}
					}
				}
				return aliasChanges;
			}

			/// <summary>
			/// Body and header aliases both feed the cache, so header interval variables also
			/// narrow the shared interval set. _expression must already be built.
			/// </summary>
			private void PopulateIntervalListIntervalsByVariableGroup()
			{
				HashSet<string> usedAliases = _expression.GetAliases();
				if(_headerExpression != null)
				{
					AddElementsToHashSet(usedAliases, _headerExpression.GetAliases());
				}

				foreach(string alias in usedAliases)
        {
					Variable variable = _aliasProvider.GetVariableFromAlias(alias);
					AddIntervalListIntervalsByVariableGroup(variable);
        }
      }

			private void SetExpressionAndExecutableTemplate(string rawTemplate)
			{
				//Doing this every time a get or set might not be the most efficient way to do it
				//but needed to for the troublesome _expression variable.  
				//Not super worried about this for now.
				string javaScript = SubjectReportTemplateUtils.BuildJavascript(rawTemplate);
				// Builds the expression from the JavaScript form of the raw text, with double
				// quotes allowed. It raises the changed flag so that alias rows are regenerated on
				// the next ResetAliasRows.
				_expression = new VariableExpression(_aliasProvider, "", javaScript, null);
				_expression.AllowDoubleQuotesInExpression = true;
				_hasTemplateThatCanUseVariablesChanged = true;

				// The compiled form is written through the ExecutableTemplate setter. Once the
				// column holds it, the lazy getter no longer rebuilds.
				string exExpression = _expression.ExecutableExpression;
				this.ExecutableTemplate = exExpression;
			}

			private void SetHeaderExpressionAndExecutableHeaderTemplate(string rawHeaderTemplate)
			{
				//Doing this every time a get or set might not be the most efficient way to do it
				//but needed to for the troublesome _expression variable.  
				//Not super worried about this for now.
				string javaScript = SubjectReportTemplateUtils.BuildJavascript(rawHeaderTemplate);
				// Header counterpart of the body method. It raises the same shared flag, so a
				// header change also regenerates the rows derived from the body.
				_headerExpression = new VariableExpression(_aliasProvider, "", javaScript, null);
				_headerExpression.AllowDoubleQuotesInExpression = true;
				_hasTemplateThatCanUseVariablesChanged = true;

				string exExpression = _headerExpression.ExecutableExpression;
				this.ExecutableHeaderTemplate = exExpression;
			}

			/// <summary>
			/// Gathers the distinct variable group ids of Interval-category, non-system variables
			/// from body aliases only. Each group then gets one row per shared interval id.
			/// Example: groups 5 and 7 with shared ids {2, 3} yield four rows.
			/// </summary>
			private void SetIntervalVariableGroupRows()
			{
				IList<int> variableGroupIds = new List<int>();
				//get the distinct variableGroupIds
				IEnumerable<string> aliases = _expression.GetAliases();
				foreach(string alias in aliases)
				{
					Variable variable = _aliasProvider.GetVariableFromAlias(alias);
          if ((variable.IsSystemVariable == false) && (variable.CategoryId == (int)VariableGroupCategory.Interval))
					{
            int variableGroupId = variable.VariableGroupId;
						if(variableGroupIds.Contains(variableGroupId) == false)
						{
              variableGroupIds.Add(variableGroupId);
						}

					}
				}
        // The shared ids take both body and header variables into account, because
        // GetCommonIntervalIds fills its cache from both.
        IList<int> commonIntervalIds = GetCommonIntervalIds();
				foreach (int variableGroupId in variableGroupIds)
				{
					AddIntervalVariableGroupRows(variableGroupId, commonIntervalIds);
				}
			}

			/// <summary>
			/// Runs from the first constructor. If any alias was renamed, both texts are rewritten
			/// through DataExportNameReplacer and assigned through their setters, which re-encode
			/// them and rebuild the expressions.
			/// </summary>
			private void UpdateTemplateWithOutDatedDataExportNames()
			{
				Dictionary
				<string, string> aliasChanges = UpdateAliasRowsAndReturnAliasChanges();
				if(aliasChanges.Count == 0)
					return;
		    DataExportNameReplacer replacer = new DataExportNameReplacer(aliasChanges);
					this.Template = replacer.UpdateDataExportNames(this.Template);
					this.HeaderTemplate = replacer.UpdateDataExportNames(this.HeaderTemplate);
			}
			#endregion //Private Methods

			#region Metadata
			/// <summary>
			/// Returns the shared ClassMetadata singleton, the same object for every template.
			/// </summary>
			public ClassMetadata Metadata
			{
				get { return ClassMetadata.Instance; }
			}

			/// <summary>
			/// These explicit interface members map the PDF header and footer onto the stored
			/// columns.
			/// </summary>
			string IPdfHeader.Height
			{
				get { return HeaderHeight; }
				set { HeaderHeight = value; }
			}

			public HorizontalTextAlign HorizontalTextAlignment
			{
				get { return FooterHorizontalTextAlignment; }
				set { FooterHorizontalTextAlignment = value; }
			}

			/// <summary>
			/// The PDF footer always reports that it shows on the first page; assignments are
			/// ignored. The header below behaves the same way.
			/// </summary>
			bool IPdfFooter.ShowOnFirstPage
			{
				get { return true; }
				set { }
			}

			string IPdfFooter.Text
			{
				get { return FooterTemplate; }
				set { FooterTemplate = value; }
			}

			/// <summary>
			/// Evaluates the header script on every read through GetReport, so SubjectReportData
			/// must be set before the header is rendered.
			/// </summary>
			string IPdfHeader.Html
			{
				get { return GetReport(ExecutableHeaderTemplate); }
			}

			/// <summary>
			/// Returns the header with script tags escaped for editing. The setter goes through
			/// HeaderTemplate, which unescapes them.
			/// </summary>
			string IPdfHeader.HtmlTemplate
			{
				get { return PreProcessReportTemplateForEditingGet(HeaderTemplate); }
				set { HeaderTemplate = value; }
			}

			bool IPdfHeader.ShowOnFirstPage
			{
				get { return true; }
				set { }
			}

			string IPdfFooter.Height
			{
				get { return FooterHeight; }
				set { FooterHeight = value; }
			}

			/// <summary>
			/// Singleton holding one PropertyMetadata per persisted property, each named by a
			/// property-name string. The private constructor and the static readonly field keep it
			/// to a single instance.
			/// </summary>
			public class ClassMetadata
			{
				private static readonly ClassMetadata _instance = new ClassMetadata();

				private ClassMetadata()
				{
					;
				}

				public static ClassMetadata Instance { get { return _instance; } }

        public PropertyMetadata PageSize = new PropertyMetadata("PageSize", true, null, typeof(int));
				public PropertyMetadata PageOrientation = new PropertyMetadata("PageOrientation", true, null, typeof(int));
				public PropertyMetadata MarginTop = new PropertyMetadata("MarginTop", true, 20, typeof(string));
				public PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom", true, 20, typeof(string));
				public PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft", true, 20, typeof(string));
				public PropertyMetadata MarginRight = new PropertyMetadata("MarginRight", true, 20, typeof(string));
				public PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight", true, 20, typeof(string));
				public PropertyMetadata HeaderTemplate = new PropertyMetadata("HeaderTemplate", false, 0, typeof(string));
				public PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof(string));
				public PropertyMetadata FooterTemplate = new PropertyMetadata("FooterTemplate", false, 0, typeof(string));
				public PropertyMetadata FooterHorizontalTextAlignment = new PropertyMetadata("FooterHorizontalTextAlignment", true, null, typeof(int));
				public PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId", true, null, typeof(int));
				public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
				public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string));
				public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
				public PropertyMetadata Template = new PropertyMetadata("Template", true, 0, typeof(string));
				public PropertyMetadata ExecutableTemplate = new PropertyMetadata("ExecutableTemplate", false, 0, typeof(string));
				
				public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
				public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
			}
			#endregion
		}
	}
