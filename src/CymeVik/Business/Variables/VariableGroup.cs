/*
 * Wraps one variable group, a form or category of variables, together with its typed DataSets: the
 * group row, an optional single expression row, expression alias rows, variable rows, and the
 * pick-list and missing-value tables. Each property setter writes through to those rows and stamps
 * the last-update user id. The loading constructor turns each non-deleted variable row into a
 * Variable held in two dictionaries, one by identity and one by export name, and later create,
 * delete and rename calls keep both in step. The group expression is kept as text in the row,
 * while parsed, consolidated and executable forms are cached and cleared whenever the text
 * changes. Before saving, callers rely on CleanData, the alias-table and executable-expression
 * resets, the requiredness-change calculation and SetVariableGroupAsModifiedIfChildModified.
 */
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Core.Entities.Attributes;
using CymeVik.Data.Xsd;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Every DataExportName can belong to multiple BaseVariables; those BaseVariables have the same exact name and the same
    /// PickList. They differ only in 1. DataEntryPrompt and 2. Help Text. This is for blinded studies, where we do not want
    /// to show the user what treatment group the subject is in.
    /// </summary>
    public sealed class VariableGroup : IVariableGroupExt
    {
        /// <summary>
        /// Holds one Variable per non-deleted variable row loaded by LoadVariablesDictionaries,
        /// plus every variable made by CreateNewVariable. DeleteVariable removes entries. Because
        /// this is a generic Dictionary, adding an identity that is already present throws, so each
        /// identity can appear only once.
        /// </summary>
        private readonly IDictionary<Identity, IVariableExt> _variables = new Dictionary<Identity, IVariableExt>();
        /// <summary>
        /// Maps a variable's Code to the Variable, using the dictionary returned by
        /// CollectionUtils.CreateCaseInsensitiveHashtable. Only variables with a non-empty code are
        /// entered. UpdateVariablesByExportNameDictionary must be called when a code changes, or
        /// GetVariableByDataExportName, IsDataExportNameUnique and AddDependentVariablesToList will
        /// see the old name.
        /// </summary>
        private readonly IDictionary _variablesByExportName = CollectionUtils.CreateCaseInsensitiveHashtable();
        /// <summary>
        /// Cached result of VariableGroupExpression.Consolidate(). It is filled on first read of
        /// ConsolidatedVariableGroupExpression and set back to null by the expression setter and by
        /// NullOutConsolidatedAndExecutableExpressions.
        /// </summary>
        private VariableExpression _consolidatedVariableGroupExpression;
        /// <summary>
        /// Export names referenced by [[#name]] tokens in Layout, parsed lazily by
        /// GetExplicitLayoutDataExportNames. The Layout setter sets this back to null whenever it
        /// stores a new value, which forces a re-parse on the next call.
        /// </summary>
        private HashSet<string> _explicitLayoutDataExportNames;
        /// <summary>
        /// Names that occur more than once in Layout. This list is rebuilt in the same pass that
        /// fills the set above, so it is only current after GetExplicitLayoutDataExportNames has
        /// run.
        /// </summary>
        private IList<string> _explicitLayoutDataExportNameDuplicates;
        /// <summary>
        /// The group's single expression row, or null when the DataSet held no row or more than
        /// one. Expression, ExecutableExpression and UserDefinedFunctions read from it, and their
        /// setters create or revive it through CreateExpressionRowIfDoesNotExist.
        /// </summary>
        private VariableGroupLinkDataSet.VariableGroupExpressionRow _expressionRow;

        // This is a performance enhancement to save app time. If a form is saved which does not have variables that contain expressions, then that form is not
        // an external reference to any variables. For customers that do not have expressions, this will save loop time.
        private bool? _usedInExternalExpression;
        /// <summary>
        /// Missing-value rows for every variable in the group. This table is passed to each
        /// Variable and copied by Copy and CreateNewVersion.
        /// </summary>
        private VariableMissingValueDataSet.VariableMissingValueDataTable _missingValueTable;
        private VariablePickListElementDataSet.VariablePickListElementDataTable _pickListTable;
        /// <summary>
        /// The one VariableGroup row that almost every property reads and writes. It is also the
        /// row SetVariableGroupAsModifiedIfChildModified marks as modified.
        /// </summary>
        private VariableGroupLinkDataSet.VariableGroupRow _thisRow;
        /// <summary>
        /// Written into LastUpdateUserId by every setter below and passed to each Variable this
        /// group creates.
        /// </summary>
        private int _userId;
        private VariableDataSet _variableDs;
        private VariableGroupLinkDataSet _variableGroupDs;
        /// <summary>
        /// Built lazily by the VariableAliasProvider property from CustomerId, UserId and this
        /// group. Each VariableExpression built in this class resolves its aliases through it.
        /// </summary>
        private VariableAliasProvider _variableAliasProvider;
        /// <summary>
        /// Parsed form of Expression and UserDefinedFunctions. The getter builds it lazily, and the
        /// setter replaces or clears it.
        /// </summary>
        private VariableExpression _variableGroupExpression;

        /// <summary>
        /// Constructor used by the variable group data access utility. It uses the 3 xsd's to create a group of variables.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="variableGroupDs"></param>
        /// <param name="variableDs"></param>
        /// <param name="pickListTable"></param>
        public VariableGroup(int userId, VariableGroupLinkDataSet variableGroupDs, VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            // The group row is always taken from index 0, so variableGroupDs.VariableGroup must
            // contain at least one row before this constructor runs.
            _userId = userId;

            _thisRow = variableGroupDs.VariableGroup[0];

            // An expression row is adopted only when exactly one exists. With zero rows,
            // _expressionRow stays null until an expression setter creates one.
            _expressionRow = variableGroupDs.VariableGroupExpression.Count == 1 ? variableGroupDs.VariableGroupExpression[0] : null;
            _variableGroupDs = variableGroupDs;
            _variableDs = variableDs;
            _pickListTable = pickListTable;
            _missingValueTable = missingValueTable;

            // The order matters. The dictionaries must be filled first, because rewriting outdated
            // export names rebuilds each numeric calculation variable's expression from
            // _variables, and the used-by flags are then set on those same Variable objects.
            LoadVariablesDictionaries(variableDs, pickListTable, missingValueTable);
            UpdateExpressionsWithOutDatedDataExportNames();
            SetUsedByExpressionInThisVariableGroup();
        }

        /// <summary>
        /// Constructor used by the CreateNewVariableGroup method. It creates a variable group with default values and sets
        /// all of the available UI attributes.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="allowDoubleDataEntry"></param>
        /// <param name="projectUsesVersioning"></param>
        /// <param name="category"></param>
        public VariableGroup(int userId, int customerId, int? projectId, bool allowDoubleDataEntry, bool projectUsesVersioning, VariableGroupCategory category)
        {
            // Builds a brand-new, unsaved group in its own fresh DataSets, with one Added row and
            // empty variable, pick-list and missing-value tables.
            _userId = userId;
            _variableGroupDs = new VariableGroupLinkDataSet();
            var newRow = _variableGroupDs.VariableGroup.NewVariableGroupRow();
            // Both VariableGroupId and OriginalVariableGroupIdentity start equal to the identity
            // the new row was given, so a first revision refers to itself.
            newRow.VariableGroupId = newRow.VariableGroupIdentity;
            newRow.Revision = 1;
            newRow.OriginalVariableGroupIdentity = newRow.VariableGroupIdentity;
            newRow.CustomerId = customerId;
            // Double data entry is kept only for ProjectSubject and Interval groups. For example,
            // passing true with category Subject stores false. CleanData applies the same rule
            // again before saving.
            newRow.AllowDoubleDataEntry = allowDoubleDataEntry && ((category == VariableGroupCategory.ProjectSubject) || (category == VariableGroupCategory.Interval));
            newRow.LayoutTemplateTypeId = (int)LayoutTemplateType.Vertical;
            if (projectId.HasValue)
            {
                newRow.ProjectId = projectId.Value;
            }
            newRow.CategoryId = (int)category;
            // Versioning follows the same category rule, and IsVersioned has no public setter, so
            // this is the only place in this class where the flag is decided.
            newRow.IsVersioned = projectUsesVersioning && ((category == VariableGroupCategory.ProjectSubject) || (category == VariableGroupCategory.Interval));
            _variableGroupDs.VariableGroup.AddVariableGroupRow(newRow);
            _thisRow = newRow;

            _thisRow.VariableGroupName = string.Empty;
            _variableDs = new VariableDataSet();
            _pickListTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
            _missingValueTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();
            // These defaults go through the property setters, which also stamp LastUpdateUserId on
            // the new row.
            DefaultPromptWidth = 600;
            DefaultAnswerWidth = 250;
        }

        /// <summary>
        /// Used only by Copy. Every field starts at its default value here, so Copy must assign
        /// each piece of state itself.
        /// </summary>
        private VariableGroup()
        {
        }

        public bool AllowOtherProjectsToCopy
        {
            // Every row-backed property below follows this pattern: a typed getter on the column,
            // and a setter that passes the value together with the LastUpdateUserId column and
            // _userId, so each change records who made it.
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.AllowOtherProjectsToCopyColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.AllowOtherProjectsToCopyColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// If this is true, this variable group can be used by subjects to enter data.
        /// </summary>
        public bool AllowSubjectsToEnterData
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.AllowSubjectsToEnterDataColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.AllowSubjectsToEnterDataColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// If this is true, variables within this group can be enabled for Double Data Entry. This is set at the very beginning so that all variables do not have to be set individually.
        /// </summary>
        public bool AllowDoubleDataEntry
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.AllowDoubleDataEntryColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.AllowDoubleDataEntryColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool CanCreateNewVersion
        {
            get
            {
                // Unversioned groups can never create a version. A versioned group can only when
                // it is both the latest revision and published; for example, latest but
                // unpublished gives false.
                if (!IsVersioned) return false;
                return (IsLatestRevision && IsPublished);
            }
        }

        public bool CanPublish
        {
            get
            {
                // Only a versioned group that is not yet published can be published.
                if (!IsVersioned) return false;
                return (!IsPublished);
            }
        }

        public bool CanDelete
        {
            get
            {
                if (!IsVersioned) return false;
                // Returns true only for a versioned group that is published, whose revision is not
                // used and that has no data. For example, if the group is published and unused but
                // HasData is true, the result is false.
                return !(RevisionIsUsed || HasData || !IsPublished);
            }
        }

        public bool CanRevert
        {
            get
            {
                // Reverting is allowed only for an unpublished revision of a versioned group.
                if (!IsVersioned) return false;
                return !IsPublished;
            }
        }

        public bool CanUnPublish
        {
            get
            {
                if (!IsVersioned) return false;
                // Unpublishing needs all four conditions: the group is published, its revision is
                // unused, it holds no data, and it is the latest revision.
                return (IsPublished && !RevisionIsUsed && !HasData && IsLatestRevision);
            }
        }

        /// <summary>
        /// This is the identity of project Subject/Project Subject
        /// </summary>
        public VariableGroupCategory Category
        {
            // The stored integer is cast straight to the enum with no range check, so an unknown
            // id comes back as an undefined enum value.
            get { return (VariableGroupCategory)CategoryId; }
            set { CategoryId = (int)value; }
        }

        /// <summary>
        /// If this is a discrete form:
        /// False if this variable group does not have subject data; meaning, it can be deleted/renamed without warning.
        /// True if this variable group may/does have subject data.
        /// </summary>
        public bool HasData
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.HasDataColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.HasDataColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool HasPageBreakBefore
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.HasPageBreakBeforeColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.HasPageBreakBeforeColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public int CategoryId
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.CategoryIdColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.CategoryIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }

        }

        public bool ChangedFromInactiveActive
        {
            get
            {
                // Only a Modified row has an Original version to compare with, so new (Added) and
                // untouched groups always report false. For example, an original IsActive of false
                // and a current value of true returns true.
                if (_thisRow == null || _thisRow.RowState != DataRowState.Modified) return false;
                if (!(bool)_thisRow["IsActive", DataRowVersion.Original] && _thisRow.IsActive) return true;
                return false;
            }
        }

        public IList<string> ExplicitLayoutDataExportNameDuplicates
        {
            // The getter calls GetExplicitLayoutDataExportNames first so the duplicate list is
            // filled. It returns null when Layout is null or contains no [[#name]] tokens.
            get { return GetExplicitLayoutDataExportNames() == null ? null : _explicitLayoutDataExportNameDuplicates; }
        }

        public IList ExternalVariableDependencies
        {
            get
            {
                // Builds a new list on each read. The dependencies of the group expression come
                // first, followed by those of each numeric calculation variable.
                // AddDependentVariablesToList keeps only non-calculation variables that are not in
                // this group and not already listed.
                IList externalVariableDependencies = new ArrayList();
                if (VariableGroupExpression != null) AddDependentVariablesToList(externalVariableDependencies, VariableGroupExpression);
                foreach (Variable variable in _variables.Values)
                {
                    if (variable.VariableType == VariableType.NumericCalculation) AddDependentVariablesToList(externalVariableDependencies, variable.VariableExpression);
                }
                return externalVariableDependencies;
            }
        }

        public VariableExpression ConsolidatedVariableGroupExpression
        {
            get
            {
                // Consolidation runs at most once per expression. A group without an expression
                // returns null here without trying again.
                if (_consolidatedVariableGroupExpression == null && VariableGroupExpression != null)
                {
                    _consolidatedVariableGroupExpression = VariableGroupExpression.Consolidate();
                }
                return _consolidatedVariableGroupExpression;
            }
        }

        /// <summary>
        /// This is the customer who owns this variable group.
        /// </summary>
        public int CustomerId
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.CustomerIdColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.CustomerIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// The restrictions had to be lifted from 50 to 80 on February 1, 2015.
        /// </summary>
        public string CssClass
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.CssClassColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.CssClassColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public int DefaultAnswerWidth
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.DefaultAnswerWidthColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.DefaultAnswerWidthColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public int DefaultPromptWidth
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.DefaultPromptWidthColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.DefaultPromptWidthColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public string Description
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.DescriptionColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.DescriptionColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public int DisplayOrder
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.DisplayOrderColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.DisplayOrderColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Used for Drag and Drop. Primarily because previous versions of JQuery did not expose insert order.
        /// </summary>
        public double DisplayOrderNew
        {
            get { return _thisRow.GetDoubleValue(_variableGroupDs.VariableGroup.DisplayOrderNewColumn); }
            set { _thisRow.SetDoubleValue(_variableGroupDs.VariableGroup.DisplayOrderNewColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This value is deprecated.  It is no longer displayed on the UI.
        /// </summary>
        public bool DisplayVariableNumbers
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.DisplayVariableNumbersColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.DisplayVariableNumbersColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public string Expression
        {
            get
            {
                // Deleted and Detached rows are treated as having no expression, because reading
                // the current version of a deleted DataRow throws.
                if (_expressionRow == null || _expressionRow.RowState == DataRowState.Deleted || _expressionRow.RowState == DataRowState.Detached)
                {
                    return null;
                }
                return _expressionRow.GetStringValue(_variableGroupDs.VariableGroupExpression.ExpressionColumn);
            }
            set
            {
                // Writing an expression makes sure a row exists first, reviving a deleted one with
                // its text columns cleared.
                CreateExpressionRowIfDoesNotExist();
                _expressionRow.SetStringValue(_variableGroupDs.VariableGroupExpression.ExpressionColumn, value, _variableGroupDs.VariableGroupExpression.LastUpdateUserIdColumn, _userId);
            }
        }

        public string ExecutableExpression
        {
            get
            {
                // Returns null when there is no expression row or the row is deleted; otherwise it
                // returns the stored executable text.
                return (_expressionRow == null || _expressionRow.RowState == DataRowState.Deleted)
                    ? null
                    : _expressionRow.GetStringValue(_variableGroupDs.VariableGroupExpression.ExecutableExpressionColumn);
            }
            private set
            {
                // Only ResetExecutableExpressionAndUdf and
                // NullOutConsolidatedAndExecutableExpressions write this value, and each write
                // creates the expression row if it is missing.
                CreateExpressionRowIfDoesNotExist();
                _expressionRow.SetStringValue(_variableGroupDs.VariableGroupExpression.ExecutableExpressionColumn, value, _variableGroupDs.VariableGroupExpression.LastUpdateUserIdColumn, _userId);
            }

        }

        public string ExecutableUserDefinedFunctions
        {
            get
            {
                return (_expressionRow == null || _expressionRow.RowState == DataRowState.Deleted)
                    ? null
                    : _expressionRow.GetStringValue(_variableGroupDs.VariableGroupExpression.ExecutableUserDefinedFunctionsColumn);
            }
            private set
            {
                CreateExpressionRowIfDoesNotExist();
                _expressionRow.SetStringValue(_variableGroupDs.VariableGroupExpression.ExecutableUserDefinedFunctionsColumn, value, _variableGroupDs.VariableGroupExpression.LastUpdateUserIdColumn, _userId);
            }

        }

        public bool ExpressionHasAssignments
        {
            // Unlike the text properties, this one uses _expressionRow directly with no null
            // check, so it is only usable once an expression row exists.
            // ResetExecutableExpressionAndUdf sets it after the row is known to exist.
            get { return _expressionRow.GetBooleanValue(_variableGroupDs.VariableGroupExpression.HasAssignmentsColumn); }
            set { _expressionRow.SetBooleanValue(_variableGroupDs.VariableGroupExpression.HasAssignmentsColumn, value, _variableGroupDs.VariableGroupExpression.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsActive
        {
            get
            {
                return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.IsActiveColumn);
            }
            set
            {
                _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.IsActiveColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId);
            }
        }

        public bool IsElectronicSignatureRequired
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.IsElectronicSignatureRequiredColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.IsElectronicSignatureRequiredColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsLatestRevision
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.IsLatestRevisionColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.IsLatestRevisionColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsModifiable
        {
            get
            {
                // Unversioned groups can always be edited. Versioned ones can be edited only while
                // unpublished.
                if (!IsVersioned) return true;
                return !IsPublished;
            }
        }

        public bool IsNameDisplayed
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.IsNameDisplayedColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.IsNameDisplayedColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsPublished
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.IsPublishedColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.IsPublishedColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool IsVersioned
        {
            // Read-only here. The flag is decided when the row is created or loaded.
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.IsVersionedColumn); }
        }

        public DateTime? LastUpdateDate
        {
            get { return _thisRow.GetNullableDateTimeValue(_variableGroupDs.VariableGroup.LastUpdateDateColumn); }
        }

        /// <summary>
        /// Layout is old, here for backwards compatibility.
        /// </summary>
        public string Layout
        {
            get
            {
                return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.LayoutColumn);
            }

            set
            {
                var dt = _variableGroupDs.VariableGroup;
                // SetStringValue's boolean result decides whether the cached layout export names
                // are dropped, so GetExplicitLayoutDataExportNames re-parses only after a new
                // value is stored.
                if (_thisRow.SetStringValue(dt.LayoutColumn, value, dt.LastUpdateUserIdColumn, _userId))
                {
                    _explicitLayoutDataExportNames = null;
                }
            }
        }

        /// <summary>
        /// This is the new and current value for how to define layouts for variable groups
        /// </summary>
        public string LayoutTemplate
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// User defined footer for a variable group layout
        /// </summary>
        public string LayoutTemplateFooter
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateFooterColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateFooterColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// User defined header for a variable group layout.
        /// </summary>
        public string LayoutTemplateHeader
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateHeaderColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateHeaderColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This defines the type of layout template the variable group is using
        /// </summary>
        public LayoutTemplateType LayoutTemplateType
        {
            get { return (LayoutTemplateType)LayoutTemplateTypeId; }
        }

        /// <summary>
        /// This is the layout template type for the variable group.
        /// </summary>
        public int LayoutTemplateTypeId
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.LayoutTemplateTypeIdColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.LayoutTemplateTypeIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is an optional layout template footer defined for the Data Entry screen of the variable group.
        /// </summary>
        public string LayoutTemplateOverrideFooter
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateOverrideFooterColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateOverrideFooterColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is an optional layout template header defined for the Data Entry screen of the variable group.
        /// </summary>
        public string LayoutTemplateOverrideHeader
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateOverrideHeaderColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.LayoutTemplateOverrideHeaderColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is a default setting for the amount of space taken up by the 'left column' on forms that use the split layout.
        /// </summary>
        /// <remarks>If this value is null, then this value is inherited from the study's default setting.</remarks>
        public int? DefaultLeftColumnWidth
        {
            get { return _thisRow.GetNullableValue<int?>(_variableGroupDs.VariableGroup.DefaultLeftColumnWidthColumn); }
            // SetIntValue takes the nullable value, so assigning null here stores null and the
            // width falls back as described above.
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.DefaultLeftColumnWidthColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is a default setting for the amount of space taken up by the 'right column' on forms that use the split layout
        /// </summary>
        /// <remarks>If this value is null, then this value is inherited from the study's default setting.     
        /// </remarks>
        public int? DefaultRightColumnWidth
        {
            get { return _thisRow.GetNullableValue<int?>(_variableGroupDs.VariableGroup.DefaultRightColumnWidthColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.DefaultRightColumnWidthColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Missing Values are the value that indicates data is Missing using a numeric range.
        /// For instance: the missing value table is set to between 95 and 98 for a Variable. If a user enters a value of 97, this is considered missing data.
        /// Used within the application by the calculation engine when calculations are performed with missing values.
        /// </summary>
        [CymeVikEntityProperty(IncludeInHashCode = true)]
        public VariableMissingValueDataSet.VariableMissingValueDataTable MissingValueTable
        {
            get { return _missingValueTable; }
            set { _missingValueTable = value; }
        }

        /// <summary>
        /// The Pick List is a table of values where
        /// Example:
        ///     Male = 1
        ///     Female = 2
        /// are stored. If a user enters male infiltered data, the integer 1 is stored. If a descriptive dataset is generated,
        /// then male is placed in the dataset as a result. This list of elements is controlled from within the variable maintenance
        /// web interfaces.
        /// </summary>
        public VariablePickListElementDataSet.VariablePickListElementDataTable PickListElementTable
        {
            get { return _pickListTable; }
            set { _pickListTable = value; }
        }

        /// <summary>
        /// If this property has a value (not null), then this variable group is specific to a project.
        /// </summary>
        public int? ProjectId
        {
            get { return _thisRow.GetNullableValue<int?>(_variableGroupDs.VariableGroup.ProjectIdColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.ProjectIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public int Revision
        {
            get { return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.RevisionColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.RevisionColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public bool RevisionIsUsed
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.RevisionIsUsedColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.RevisionIsUsedColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// If this is true, the UI will display red asterisk next to all fields that are required.
        /// </summary>
        public bool DisplayRequiredFieldIndicators
        {
            get { return _thisRow.GetBooleanValue(_variableGroupDs.VariableGroup.DisplayRequiredFieldIndicatorsColumn); }
            set { _thisRow.SetBooleanValue(_variableGroupDs.VariableGroup.DisplayRequiredFieldIndicatorsColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This will return true if this variable group is used in an external expression.
        /// The external expression can either be a variable in another variable group, or a formula column.
        /// </summary>
        public bool UsedInExternalExpression
        {
            get
            {
                // This is a performance thing, if this is null, 
                // then the backing store is not set so go query the data tables
                _usedInExternalExpression = _usedInExternalExpression ?? _variableDs.Variable.Any(v => v.IsUsedInExternalExpression);
                return _usedInExternalExpression.Value;
            }
        }

        /// <summary>
        /// Every Variable Group has table of variables. These variables represent a CRF or is a Subject/Interval/Event variable group
        /// and has variables of those type of variables.
        /// </summary>
        [CymeVikEntityProperty(IncludeInHashCode = true)]
        public VariableDataSet VariableDataSet
        {
            get { return _variableDs; }
            set { _variableDs = value; }
        }

        /// <summary>
        /// All variables, that can be captured, belong to a Variable Group.
        /// </summary>
        [CymeVikEntityProperty(IncludeInHashCode = true)]
        public VariableGroupLinkDataSet VariableGroupDataSet
        {
            get { return _variableGroupDs; }
            set { _variableGroupDs = value; }
        }

        /// <summary>
        /// The expression is used to CALCULATE a value. If the expression is set, then a result is expected.
        /// On a CRF, the result will show up in the right hand column. NOTE: the UI based tools determine
        /// how and where this shows up, meaning you can edit SQL and change this. All variables in the SQL
        /// must exist and you lose auditing.
        /// </summary>
        public VariableExpression VariableGroupExpression
        {
            get
            {
                // The parsed expression is built lazily, and only when the row has expression text
                // or user-defined functions. The null second argument marks it as group-level
                // rather than tied to one variable's code.
                if (_variableGroupExpression == null)
                {
                    if (Expression != null || UserDefinedFunctions != null)
                    {
                        _variableGroupExpression = new VariableExpression(VariableAliasProvider, null, Expression, UserDefinedFunctions);
                    }
                }
                return _variableGroupExpression;
            }
            set
            {
                // A null value, or one whose Expression text is empty, clears both caches and
                // removes the expression row. Used-by flags are recomputed only when a row was
                // actually removed.
                if (string.IsNullOrEmpty(value?.Expression))
                {
                    _variableGroupExpression = null;
                    _consolidatedVariableGroupExpression = null;
                    if (RemoveExpressionRowIfOneExists())
                    {
                        SetUsedByExpressionInThisVariableGroup();
                    }
                }
                else if (!value.Equals(VariableGroupExpression))
                {
                    _variableGroupExpression = value;
                    // Writing the text properties creates the expression row if needed. Nulling
                    // the executable forms afterward makes HasVariableGroupExpressionChanged
                    // report true, so they are rebuilt on the next reset.
                    Expression = value.Expression;
                    UserDefinedFunctions = value.UserDefinedFunctions;
                    NullOutConsolidatedAndExecutableExpressions();
                    SetUsedByExpressionInThisVariableGroup();
                }
            }
        }


        /// <summary>
        /// Called when a variable changes. It drops the consolidated and executable forms of every
        /// expression in this group whose consolidated numeric-calculation variables include that
        /// variable, so they are recomputed instead of going stale.
        /// </summary>
        internal void ResetExpressionsThatUseThisVariable(Variable variable)
        {
            // The VariableGroupExpression check comes first because
            // ConsolidatedVariableGroupExpression is null when there is no expression.
            if (VariableGroupExpression != null && ConsolidatedVariableGroupExpression.NumericCalculationVariables.Contains(variable)) NullOutConsolidatedAndExecutableExpressions();

            foreach (var iVariable in _variables)
            {
                var v = (Variable)iVariable.Value;
                if (v.VariableType == VariableType.NumericCalculation && v.ConsolidatedVariableExpression.NumericCalculationVariables.Contains(variable)) v.NullOutConsolidatedAndExecutableExpressions();
            }
        }

        public Identity VariableGroupIdentity
        {
            // The identity is stored as an int column and exposed as the Identity type by casting
            // in both directions.
            get { return (Identity)_thisRow.GetIntValue(_variableGroupDs.VariableGroup.VariableGroupIdentityColumn); }
            set { _thisRow.SetIntValue(_variableGroupDs.VariableGroup.VariableGroupIdentityColumn, (int)value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is an alias to the VariableGroupId. It is called VariableGroupId on some shared UI code (such as Rename) to be generic.  It maps to the same database id column.
        /// </summary>
        public int VariableGroupId
        {
            get
            {
                return _thisRow.GetIntValue(_variableGroupDs.VariableGroup.VariableGroupIdColumn);
            }
            set
            {
                _thisRow.SetIntValue(_variableGroupDs.VariableGroup.VariableGroupIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId);
            }
        }

        public string VariableGroupName
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.VariableGroupNameColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.VariableGroupNameColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is the GUID for this variable group
        /// </summary>
        /// <remarks>This is the GUID for this variable group.  When variable group versions are updated, this GUID stays stable.</remarks>
        public string GlobalId
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.GlobalIdColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.GlobalIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// This is the global id of the this variable group or the current variable group if there are versions.
        /// </summary>
        /// <remarks>This is the global id of the this variable group or the current variable group if there are versions.
        ///  When variable group versions are updated, this GUID stays stable.</remarks>
        public string CurrentVariableGroupGlobalId
        {
            get { return _thisRow.GetStringValue(_variableGroupDs.VariableGroup.CurrentVariableGroupGlobalIdColumn); }
            set { _thisRow.SetStringValue(_variableGroupDs.VariableGroup.CurrentVariableGroupGlobalIdColumn, value, _variableGroupDs.VariableGroup.LastUpdateUserIdColumn, _userId); }
        }

        public int UserId
        {
            get { return _userId; }
        }


        public string UserDefinedFunctions
        {
            get
            {
                return (_expressionRow == null || _expressionRow.RowState == DataRowState.Deleted || _expressionRow.RowState == DataRowState.Detached)
                    ? null
                    : _expressionRow.GetStringValue(_variableGroupDs.VariableGroupExpression.UserDefinedFunctionsColumn);
            }
            set
            {
                CreateExpressionRowIfDoesNotExist();
                _expressionRow.SetStringValue(_variableGroupDs.VariableGroupExpression.UserDefinedFunctionsColumn, value, _variableGroupDs.VariableGroupExpression.LastUpdateUserIdColumn, _userId);
            }
        }

        public VariableGroup Copy()
        {
            // Each DataSet and table is copied with ADO.NET Copy, so the new group shares no rows
            // with this one.
            var newVgDs = (VariableGroupLinkDataSet)_variableGroupDs.Copy();
            var newVariableDs = (VariableDataSet)_variableDs.Copy();
            var newPickListTable = (VariablePickListElementDataSet.VariablePickListElementDataTable)_pickListTable.Copy();
            var newMissingValueTable = (VariableMissingValueDataSet.VariableMissingValueDataTable)_missingValueTable.Copy();
            // Unlike the loading constructor, only the dictionaries are rebuilt here. Alias
            // rewriting and used-by flag setup are not run, and the alias provider is created
            // lazily for the copy when first needed.
            var variableGroup = new VariableGroup {_userId = _userId, _thisRow = newVgDs.VariableGroup[0]};
            variableGroup._expressionRow = newVgDs.VariableGroupExpression.Count == 1 ? newVgDs.VariableGroupExpression[0] : null;
            variableGroup._variableGroupDs = newVgDs;
            variableGroup._variableDs = newVariableDs;
            variableGroup._pickListTable = newPickListTable;
            variableGroup._missingValueTable = newMissingValueTable;
            variableGroup.LoadVariablesDictionaries(newVariableDs, newPickListTable, newMissingValueTable);
            return variableGroup;
        }

        public VariableGroup CreateNewVersion()
        {
            var newVgDs = new VariableGroupLinkDataSet();
            var newVariableDs = new VariableDataSet();
            var newPickListTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
            var newMissingValueTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();
            // Rows are copied into fresh, empty DataSets with DataSetUtils.CopyDataTableRows, and
            // the loading constructor is then run over them.
            DataSetUtils.CopyDataTableRows(_variableGroupDs.VariableGroup, newVgDs.VariableGroup);
            DataSetUtils.CopyDataTableRows(_variableGroupDs.VariableGroupExpression, newVgDs.VariableGroupExpression);
            DataSetUtils.CopyDataTableRows(_variableDs.Variable, newVariableDs.Variable);
            DataSetUtils.CopyDataTableRows(_variableDs.VariableExpression, newVariableDs.VariableExpression);
            DataSetUtils.CopyDataTableRows(_pickListTable, newPickListTable);
            DataSetUtils.CopyDataTableRows(_missingValueTable, newMissingValueTable);

            // Going through the loading constructor means the new version also gets its variable
            // dictionaries, any alias renames, and its used-by flags.
            var variableGroup = new VariableGroup(_userId, newVgDs, newVariableDs, newPickListTable, newMissingValueTable);

            // The revision goes up by one; for example, a group at revision 3 produces a version
            // at revision 4.
            newVgDs.VariableGroup[0].Revision = newVgDs.VariableGroup[0].Revision + 1;
            // A versioned group's new version starts unpublished. An unversioned group's copy is
            // marked published.
            newVgDs.VariableGroup[0].IsPublished = !IsVersioned;
            // Variable and pick-list rows are edited directly after the Variable objects were
            // built from them. Missing-value and expression rows keep their revision values.
            foreach (var variable in newVariableDs.Variable)
            {
                variable.Revision += 1;
            }
            foreach (var pickList in newPickListTable)
            {
                pickList.Revision += 1;
            }
            return variableGroup;
        }

        public Variable CreateNewVariable()
        {
            // Variable.CreateNew receives this group's shared tables. The new variable is
            // registered by identity only; this method does not add it to the export-name
            // dictionary.
            var variable = Variable.CreateNew(_userId, this, _variableDs, _pickListTable, _missingValueTable);
            var identity = variable.VariableIdentity;
            _variables.Add(identity, variable);
            return variable;
        }

        public Variable CopyVariableFromThisVariableGroup(Identity variableIdentity)
        {
            var originalVariable = GetVariable(variableIdentity);
            // Throws rather than returning null. The copy is made with updateNames true, so its
            // export name and variable name are made unique.
            if (originalVariable == null)//this should never happen because it must have actually been displayed in UI
            {
                throw new Exception($"When trying to copy variable, could not find variable with Id: {variableIdentity}");
            }
            return CopyVariable(originalVariable, true);
        }

        public void DeleteVariable(Identity variableIdentity)
        {
            // The identity must belong to a variable in this group, because the variable's Code is
            // read after the lookup.
            var variable = GetVariable(variableIdentity);
            _variables.Remove(variableIdentity);

            // The variable is taken out of both dictionaries before Delete(false) runs on it.
            if (!StringUtils.IsEmpty(variable.Code))
            {
                _variablesByExportName.Remove(variable.Code);
            }
            variable.Delete(false);
        }

        public bool DoesCodeExistInVariableGroup(string code)
        {
            // Checks the rows directly rather than the export-name dictionary. It skips deleted,
            // detached and unnamed rows and compares without regard to case.
            return _variableDs.Variable.FirstOrDefault(v => v.RowState != DataRowState.Deleted && v.RowState != DataRowState.Detached && !v.IsDataExportNameNull() && StringUtils.IsEqualIgnoreCase(v.DataExportName, code)) != null;
        }

        public VariableExpression GetVariableGroupExpression()
        {
            return VariableGroupExpression;
        }

        /// <summary>
        /// Only Deleted and Modified rows are examined. A deleted row counts as now neither
        /// required nor active. The variable id is read from the Original version because a deleted
        /// row's current values cannot be read. For example, a row changed from required and active
        /// to optional adds its id to changedToNotRequired.
        /// </summary>
        internal void CaptureRequirednessChangedVariableIds(IList<int> changedToNotRequired, IList<int> changedToRequired)
        {
            foreach (VariableDataSet.VariableRow variableRow in _variableDs.Variable)
            {
                if (variableRow.RowState == DataRowState.Deleted || variableRow.RowState == DataRowState.Modified)
                {
                    bool isRequired = false;
                    bool isActive = false;
                    if (variableRow.RowState == DataRowState.Modified)
                    {
                        isRequired = IsRequiredType(variableRow.RequiredTypeId);
                        isActive = variableRow.IsActive;
                    }
                    bool wasRequired = IsRequiredType((int)variableRow["RequiredTypeId", DataRowVersion.Original]);
                    bool wasActive = (bool)variableRow["IsActive", DataRowVersion.Original];
                    if (wasRequired && wasActive)
                    {
                        if (!isRequired || !isActive)
                        {
                            changedToNotRequired.Add((int)variableRow["VariableId", DataRowVersion.Original]);
                        }
                    }
                    else if (!wasRequired || !wasActive)
                    {
                        if (isRequired && isActive) changedToRequired.Add((int)variableRow["VariableId", DataRowVersion.Original]);
                    }
                }
            }
        }

        internal VariableGroupRequirednessChanges CalculateRequirednessChanges()
        {
            // Each early return below yields None. Full per-variable analysis happens only for an
            // active, unversioned, non-Subject group that has data or has just been reactivated.
            var categoryId = (VariableGroupCategory)CategoryId;

            // this is a subject variable group, which doesn't get 
            // recalculated at the end of form submit.
            if (categoryId == VariableGroupCategory.Subject)
            {
                return VariableGroupRequirednessChanges.None;
            }

            if (IsVersioned)
            {
                return VariableGroupRequirednessChanges.None;
            }

            if (!HasData && !ChangedFromInactiveActive)
            {
                return VariableGroupRequirednessChanges.None;
            }

            if (!IsActive)
            {
                // An inactive group reports Inactivate only when this save is the change from
                // active to inactive.
                if (ChangedFromActiveToInactive)
                {
                    return VariableGroupRequirednessChanges.Inactivate;
                }

                return VariableGroupRequirednessChanges.None;
            }

            // This call happens before the rows are read, so the IsActive values used below are
            // those present after VariableGroupManager.SetVariableActiveFlag has run.
            VariableGroupManager.SetVariableActiveFlag(this);

            bool hasRequiredNow = false;
            var result = VariableGroupRequirednessChanges.None;

            foreach (var variable in _variableDs.Variable)
            {
                bool isRequired = false;
                bool isActive = false;
                bool wasRequired = false;
                bool wasActive = false;
                string dataExportName = null;

                // Added, Unchanged and Modified rows have current values. Deleted and Modified
                // rows have original values. A Detached row has neither, and GetDataRecordChange
                // reports None for it.
                if (variable.RowState == DataRowState.Unchanged ||
                    variable.RowState == DataRowState.Added ||
                    variable.RowState == DataRowState.Modified)
                {
                    dataExportName = variable.DataExportName;
                    isRequired = IsRequiredType(variable.RequiredTypeId);
                    isActive = variable.IsActive;
                    // hasRequiredNow records whether any required, active variable will remain
                    // after the save.
                    if (isRequired && isActive) hasRequiredNow = true;
                }

                if (variable.RowState == DataRowState.Deleted || variable.RowState == DataRowState.Modified)
                {
                    wasRequired = IsRequiredType((int)variable["RequiredTypeId", DataRowVersion.Original]);
                    wasActive = (bool)variable["IsActive", DataRowVersion.Original];
                }

                var dataChange = GetDataRecordChange(variable);

                result = CalculateRequirednessChange(result, dataChange, dataExportName, isRequired, isActive,
                                                     wasRequired, wasActive, categoryId);
            }

            // Reactivation replaces every flag collected above. Only whether any required variable
            // remains decides between the two reactivate results.
            if (ChangedFromInactiveActive)
            {
                return !hasRequiredNow ? 
                    VariableGroupRequirednessChanges.ReactivateWithNoRequired : 
                    VariableGroupRequirednessChanges.ReactivateWithRequired;
            }

            // When the last required variable has been made optional, RemoveLastRequired is added.
            // For example, if the only required variable becomes optional, the result is
            // RequiredToNotRequired together with RemoveLastRequired.
            if (!hasRequiredNow && (result & VariableGroupRequirednessChanges.RequiredToNotRequired) != 0)
            {
                result = result | VariableGroupRequirednessChanges.RemoveLastRequired;
            }

            return result;
        }

        /// <summary>
        /// Adds at most one flag for a single variable row to the running set and never clears one
        /// already present. For example, an Update where the variable was required and active but
        /// is now inactive returns the current set plus RequiredToNotRequired.
        /// </summary>
        public static VariableGroupRequirednessChanges CalculateRequirednessChange(
            VariableGroupRequirednessChanges currentRequirednessChange, DataRecordChange dataChange, string dataExportName,
            bool isRequired, bool isActive, bool wasRequired, bool wasActive,
            VariableGroupCategory category)
        {
            if ((dataChange & DataRecordChange.None) != 0) return currentRequirednessChange;

            // The checks are exclusive and tested in the order Insert, Delete, Update. An insert
            // adds InsertRequired to currentRequirednessChange.
            if ((dataChange & DataRecordChange.Insert) != 0)
            {
                if (isActive && isRequired) return currentRequirednessChange | VariableGroupRequirednessChanges.InsertRequired;
            }
            else if ((dataChange & DataRecordChange.Delete) != 0)
            {
                if (wasRequired && wasActive) return currentRequirednessChange | VariableGroupRequirednessChanges.DeleteRequired;
            }
            else if ((dataChange & DataRecordChange.Update) != 0)
            {
                if (isRequired && isActive)
                {
                    if (!wasRequired || !wasActive) return currentRequirednessChange | VariableGroupRequirednessChanges.NotRequiredToRequired;
                }
                else
                {
                    if (wasRequired && wasActive) return currentRequirednessChange | VariableGroupRequirednessChanges.RequiredToNotRequired;
                }
            }

            return currentRequirednessChange;
        }


        public HashSet<string> GetExplicitLayoutDataExportNames()
        {
            // The set is parsed only once per Layout value. A null Layout returns whatever is
            // cached, which the Layout setter has cleared.
            if (_explicitLayoutDataExportNames == null && Layout != null)
            {
                _explicitLayoutDataExportNameDuplicates = new List<string>();
                var matches = VariableGroupLayoutVariableRegex.Matches(Layout);
                // With no tokens, this returns null and leaves the set null, so the next call
                // parses again. The duplicate list stays empty in that case.
                if (matches.Count == 0) return null;
                _explicitLayoutDataExportNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (Match match in matches)
                {
                    string dataExportName = match.Groups[1].Value;
                    // The set ignores case. For example, "[[#AGE]]<br/> and [[ #age ]]" gives the
                    // set {AGE} and the duplicate list [age].
                    if (!_explicitLayoutDataExportNames.Add(dataExportName))
                    {
                        _explicitLayoutDataExportNameDuplicates.Add(dataExportName);
                    }
                }
            }
            return _explicitLayoutDataExportNames;
        }

        /// <summary>
        /// A linear search by the int variable id over a snapshot of the variables. It returns null
        /// when nothing matches.
        /// </summary>
        IVariableExt IVariableGroupExt.GetVariable(int variableId)
        {
            foreach (IVariableExt variable in Variables)
            {
                if (variable.VariableId == variableId) return variable;
            }
            return null;
        }

        public Variable GetVariable(Identity variableIdentity)
        {
            IVariableExt variable;
            // Returns null instead of throwing when the identity is not in this group.
            return !_variables.TryGetValue(variableIdentity, out variable) ? null : (Variable)variable;
        }

        public string GetVariableExportNameForCopy(string exportNameOfCopiedVariable)
        {
            // EntityUtils.MakeValueUnique is given IsVariableCodeUnique as its test, so a
            // candidate name must be free both in this group's rows and according to
            // EntityManager.
            return EntityUtils.MakeValueUnique(exportNameOfCopiedVariable, true, IsVariableCodeUnique);
        }

        /// <summary>
        /// Returns the name for a copied variable and makes the name unique (within this subject area).
        /// </summary>
        private string GetVariableNameForCopy(string nameOfCopiedVariable)
        {
            // Uniqueness here is checked only against variable names in this group's rows, through
            // IsVariableNameUnique.
            return EntityUtils.MakeValueUnique(nameOfCopiedVariable, false, IsVariableNameUnique);
        }

        private bool IsVariableCodeUnique(string code)
        {
            if (DoesCodeExistInVariableGroup(code)) return false;
            // A non-null result from EntityManager.DoesDataExportNameExist means the name is taken
            // elsewhere for this customer and project.
            if (EntityManager.DoesDataExportNameExist(CustomerId, ProjectId, VariableGroupId, int.MinValue, DataSetExportableEntityType.Variable, code) != null) return false;
            return true;
        }

        public void NullOutConsolidatedAndExecutableExpressions()
        {
            // Because the executable setters go through CreateExpressionRowIfDoesNotExist, calling
            // this also creates or revives the expression row. HasVariableGroupExpressionChanged
            // then reports true, since both executable values are null.
            _consolidatedVariableGroupExpression = null;
            ExecutableExpression = null;
            ExecutableUserDefinedFunctions = null;
        }

        public Variable GetVariableByDataExportName(string dataExportName)
        {
            // The non-generic IDictionary indexer returns null for a missing key, so an unknown
            // name gives null instead of throwing.
            return (Variable)_variablesByExportName[dataExportName];
        }

        public CodeMatchResult IsDataExportNameUnique(string dataExportName, Identity variableIdentityToIgnore)
        {
            // A null result means the name is free. Empty input also returns null, and the name is
            // trimmed before lookup.
            if (StringUtils.IsEmpty(dataExportName)) return null;

            dataExportName = dataExportName.Trim();
            Variable existing = GetVariableByDataExportName(dataExportName);

            // A match inside this group is a conflict unless it is the variable being edited; in
            // that case null is returned. Names not found in the group are checked through
            // EntityManager.DoesDataExportNameExist.
            return existing != null
                ? (variableIdentityToIgnore != existing.VariableIdentity) ? new CodeMatchResult(dataExportName, VariableGroupName, "VariableGroup", existing.VariableName, DataSetExportableEntityType.Variable) : null
				: EntityManager.DoesDataExportNameExist(CustomerId, ProjectId, VariableGroupId, int.MinValue, DataSetExportableEntityType.Variable, dataExportName);
        }

        public void ResetAllVariablesDisplayOrder()
        {
            // The variables are renumbered from 0 in sorted order, and DisplayOrderNew is cleared.
            // For example, three variables get DisplayOrder 0, 1 and 2.
            var sortedVariables = SortedVariables;
            for (int index = 0; index < sortedVariables.Count; index++)
            {
                var variable = sortedVariables[index];
                variable.DisplayOrder = index;
                variable.DisplayOrderNew = null;
            }
        }

        public void ResetVariableGroupAndVariableExecutableExpressionAndUdfs()
        {
            // The group expression is handled first, then each numeric calculation variable. Each
            // call only recomputes when its own expression has changed.
            ResetExecutableExpressionAndUdf();
            foreach (Variable variable in _variables.Values)
            {
                if (variable.VariableType == VariableType.NumericCalculation) variable.ResetExecutableExpressionAndUdf();
            }
        }

        public void ResetVariableGroupAndVariableExpressionAliasLists()
        {
            // Rebuilds the alias rows of the group and of each numeric calculation variable. The
            // group's rebuild throws CymeVikException on an alias it cannot resolve.
            ResetVariableGroupExpressionAliasTable();
            foreach (Variable variable in _variables.Values)
            {
                if (variable.VariableType == VariableType.NumericCalculation) variable.ResetExpressionAliasTable();
            }
        }

        public bool ShouldAskUserToSetStatusToUnknown()
        {
            // Asks only for an active, unversioned group whose expression changed. It also says no
            // when a required variable is being deleted, and otherwise returns true if any
            // variable the expression uses is, or was, required and active.
            if (!IsActive || IsVersioned || !HasVariableGroupExpressionChanged) return false;
            if ((CalculateRequirednessChanges() & VariableGroupRequirednessChanges.DeleteRequired) != 0) return false;
            return IsOrWasAnyRequiredVariableUsedByExpression();
        }

        public void ThrowExceptionIfHasInvalidAliasSubstitutions()
        {
            // Variables are checked before the group expression, and the first invalid one throws
            // a CymeVikException carrying a validation message, so at most one problem is reported
            // per call.
            foreach (Variable variable in _variables.Values)
            {
                if (variable.ConsolidatedVariableExpression?.HasInvalidAliasSubstitutions ?? false)
                {
                    string message = $"The executable expression for variable: {variable.VariableName} ({variable.Code}) is not valid and will not be saved.";
                    string variableDescription = $"variable {variable.VariableName} [{variable.Code}]";
                    var error = ErrorDefinition.General.UnexpectedError.ToError(message);
                    var valMessage = new ValidationMessage("ExecutableExpressionIsInvalidCannotSave", variableDescription);
                    throw new CymeVikException(message, error, valMessage);
                }
            }
            if (ConsolidatedVariableGroupExpression?.HasInvalidAliasSubstitutions ?? false)
            {
                const string message = "The executable expression for this Variable Group is not valid and the variable group will not be saved.";
                var error = ErrorDefinition.General.UnexpectedError.ToError(message);
                var valMessage = new ValidationMessage("ExecutableExpressionIsInvalidCannotSave", "this Variable Group");
                throw new CymeVikException(message, error, valMessage);
            }
        }

        public bool IsNewVariableGroup
        {
            // True only while the group row has never been saved, meaning its RowState is Added.
            get { return _thisRow.RowState == DataRowState.Added; }
        }

        public IList<IVariableExt> Variables
        {
            // Returns a new list each time, so adding to or removing from it does not change the
            // group.
            get { return _variables.Values.ToList(); }
        }

        public int VariableRowCount
        {
            // Counts every row in the table, including deleted ones, so this can differ from
            // Variables.Count.
            get { return _variableDs == null ? 0 : _variableDs.Variable.Count; }
        }

        public IList<Variable> SortedVariables
        {
            get
            {
                // Sorting uses Variable's own comparison on a fresh array, so callers can reorder
                // the result without affecting the dictionary.
                var variables = new Variable[_variables.Count];
                _variables.Values.CopyTo(variables, 0);
                Array.Sort(variables);
                return variables;
            }
        }

        /// <summary>
        /// The Variable Alias Provider maps subject/event/interval variable names to the actual code for the expression.
        /// </summary>
        public VariableAliasProvider VariableAliasProvider
        {
            get
            {
                // Created on first use and reused by every expression built afterward, unless a
                // caller replaces it through the setter.
                return _variableAliasProvider ?? (_variableAliasProvider = new VariableAliasProvider(CustomerId, UserId, this));
            }
            set
            {
                _variableAliasProvider = value;
            }
        }

        internal void CleanData()
        {
            // The group-level double-data-entry flag is cleared first, so the variable loop below
            // sees its final value.
            if (AllowDoubleDataEntry && Category != VariableGroupCategory.Interval && Category != VariableGroupCategory.ProjectSubject)
            {
                AllowDoubleDataEntry = false;
            }
            // Only the layout fields that belong to the chosen template type are kept:
            // user-defined layouts drop Layout, and every other type drops all template, header
            // and footer text.
            if (LayoutTemplateType == LayoutTemplateType.UserDefined)
            {
                Layout = null;
            }
            else
            {
                LayoutTemplate = null;
                LayoutTemplateHeader = null;
                LayoutTemplateFooter = null;
                LayoutTemplateOverrideHeader = null;
                LayoutTemplateOverrideFooter = null;
            }
            foreach (Variable variable in Variables)
            {
                // No variable may allow double data entry when the group does not. Each variable's
                // own cleanup then runs.
                if (!AllowDoubleDataEntry && variable.AllowDoubleDataEntry) variable.AllowDoubleDataEntry = false;
                variable.CleanVariableAttributes();
            }
        }

        internal bool ChangedFromActiveToInactive
        {
            get
            {
                if (_thisRow == null || _thisRow.RowState != DataRowState.Modified) return false;
                // This mirrors ChangedFromInactiveActive: it is true only for a Modified row whose
                // original IsActive was true and whose current IsActive is false.
                if ((bool)_thisRow["IsActive", DataRowVersion.Original] && !_thisRow.IsActive) return true;
                return false;
            }
        }
        /// <summary>
        /// If a variable group has many variables, and only one of them is modified, all attempts will be made to detect
        /// that change. This allows the data to version.
        /// </summary>
        internal void SetVariableGroupAsModifiedIfChildModified()
        {
            // DataRow.SetModified may only be called on an Unchanged row, so a group row that is
            // already dirty is left alone.
            if (_thisRow.RowState != DataRowState.Unchanged) return;
            // The expression row, variable rows, variable expression rows, pick-list rows and
            // missing-value rows are checked in that order. The first dirty one marks the group
            // row and ends the check.
            if (_expressionRow != null && _expressionRow.RowState != DataRowState.Unchanged)
            {
                _thisRow.SetModified();
                return;
            }
            if (_variableDs.Variable.Any(row => row.RowState != DataRowState.Unchanged))
            {
                _thisRow.SetModified();
                return;
            }
            if (_variableDs.VariableExpression.Any(row => row.RowState != DataRowState.Unchanged))
            {
                _thisRow.SetModified();
                return;
            }
            if (_pickListTable.Any(row => row.RowState != DataRowState.Unchanged))
            {
                _thisRow.SetModified();
                return;
            }
            if (_missingValueTable.Any(row => row.RowState != DataRowState.Unchanged))
            {
                _thisRow.SetModified();
            }
        }

        internal void SetUsedByExpressionInThisVariableGroup()
        {
            // Every flag is cleared first, so a variable that is no longer referenced loses its
            // flag. Only variables referenced now are set again.
            foreach (var iVariable in _variables.Values)
            {
                ((Variable)iVariable).UsedByExpressionInVariableGroup = false;
            }
            if (VariableGroupExpression != null)
            {
                foreach (Variable dependentVariable in VariableGroupExpression.DependentVariables.Values)
                {
                    // Dependent entries can be null and are skipped.
                    if (dependentVariable != null) dependentVariable.UsedByExpressionInVariableGroup = true;
                }
            }
            foreach (Variable variable in _variables.Values)
            {
                // Only numeric calculation variables that have an expression contribute
                // references.
                if (variable.VariableType != VariableType.NumericCalculation || variable.VariableExpression == null) continue;
                foreach (Variable dependentVariable in variable.VariableExpression.DependentVariables.Values)
                {
                    if (dependentVariable != null) dependentVariable.UsedByExpressionInVariableGroup = true;
                }
            }
        }

        private bool IsOrWasAnyRequiredVariableUsedByExpression()
        {
            // The first pass covers variables the current expression uses, checking both their
            // current and their original required and active state.
            if (VariableGroupExpression != null)
            {
                foreach (Variable dv in VariableGroupExpression.DependentVariables.Values)
                {
                    if (dv == null) continue;
                    if(IsRequiredType(dv.RequiredTypeId) && dv.IsActive) return true;

                    if(dv.RequiredTypeIdOriginal.HasValue && dv.IsActiveOriginal.HasValue && IsRequiredType(dv.RequiredTypeIdOriginal.Value) && dv.IsActiveOriginal.Value)
                    {
                        return true;
                    }
                }
            }
            // The second pass uses the alias rows to find variables the old expression used.
            // Deleted and Modified rows are read through their Original version so references that
            // were removed are still seen.
            foreach (var alias in _variableGroupDs.VariableGroupExpressionAlias)
            {
                bool isExternal;
                bool isIntermediateVariable;
                string name;
                int? variableId;
                if (alias.RowState == DataRowState.Deleted || alias.RowState == DataRowState.Modified)
                {
                    isExternal = DataSetUtils.GetOriginalBooleanValue(alias, _variableGroupDs.VariableGroupExpressionAlias.IsExternalToVariableGroupColumn);
                    isIntermediateVariable = DataSetUtils.GetOriginalBooleanValue(alias, _variableGroupDs.VariableGroupExpressionAlias.IsIntermediateVariableColumn);
                    name = DataSetUtils.GetOriginalStringValue(alias, _variableGroupDs.VariableGroupExpressionAlias.VariableAliasColumn);
                    variableId = DataSetUtils.GetOriginalIntValue(alias, _variableGroupDs.VariableGroupExpressionAlias.VariableIdColumn);
                }
                else
                {
                    isExternal = alias.IsExternalToVariableGroup;
                    isIntermediateVariable = alias.IsIntermediateVariable;
                    name = alias.VariableAlias;
                    variableId = alias.IsVariableIdNull() ? (int?)null : alias.VariableId;
                }
                // External, intermediate and id-less aliases are skipped, as are names the current
                // expression still depends on, since the first pass already checked those.
                if (isExternal || isIntermediateVariable || variableId == null) continue;
                if (VariableGroupExpression?.DependentVariables.ContainsKey(name) == true) continue;

                var aliasVariable = (Variable) ((IVariableGroupExt) this).GetVariable((int) variableId);
                if (aliasVariable == null) continue;

                // For these older references only the original state matters: the variable was
                // required and active before the edit.
                if (aliasVariable.RequiredTypeIdOriginal.HasValue && aliasVariable.IsActiveOriginal.HasValue && IsRequiredType(aliasVariable.RequiredTypeIdOriginal.Value) && aliasVariable.IsActiveOriginal.Value)
                {
                    return true;
                }
            }
            return false;
        }

        public Variable CopyVariable(Variable original, bool updateNames)
        {
            string dataExportName = original.Code;
            string description = original.Description;
            string variableName = original.VariableName;
            string dataEntryPrompt = original.DataEntryPrompt;
            if (updateNames)
            {
                // The new export name is made unique first, and the other text fields are then
                // rewritten to follow it.
                dataExportName = GetVariableExportNameForCopy(original.Code);

                // If applying the export-name change leaves the variable name unchanged (ignoring
                // case), the name is instead made unique on its own.
                string renamedName = VariableUtils.ApplyNumericSuffixChange(original.VariableName, original.Code, dataExportName);
                variableName = string.Equals(original.VariableName, renamedName, StringComparison.OrdinalIgnoreCase)
                    ? GetVariableNameForCopy(original.VariableName)
                    : renamedName;

                // The prompt and description first try the export-name change. If that changes
                // nothing, they fall back to the variable-name change just made.
                string renamedPrompt = VariableUtils.ApplyNumericSuffixChange(original.DataEntryPrompt, original.Code, dataExportName);
                dataEntryPrompt = string.Equals(original.DataEntryPrompt, renamedPrompt, StringComparison.OrdinalIgnoreCase)
                    ? VariableUtils.ApplyNumericSuffixChange(original.DataEntryPrompt, original.VariableName, variableName)
                    : renamedPrompt;

                string renamedDescription = VariableUtils.ApplyNumericSuffixChange(original.Description, original.Code, dataExportName);
                description = string.Equals(original.Description, renamedDescription, StringComparison.OrdinalIgnoreCase)
                    ? VariableUtils.ApplyNumericSuffixChange(original.Description, original.VariableName, variableName)
                    : renamedDescription;
            }

            // CreateNewVariable registers the copy in this group before its properties are set.
            var newVariable = CreateNewVariable();
            // The copy may allow double data entry only if both this group and the original do.
            newVariable.AllowDoubleDataEntry = AllowDoubleDataEntry && original.AllowDoubleDataEntry;
            newVariable.AnswerControlSuffix = original.AnswerControlSuffix;
            newVariable.AnswerWidth = original.AnswerWidth;
            newVariable.CssClass = original.CssClass;
            newVariable.DataExportName = dataExportName;
            newVariable.DataEntryPrompt = dataEntryPrompt;
            newVariable.DecimalPoints = original.DecimalPoints;
            newVariable.DefaultValue = original.DefaultValue;
            newVariable.Description = description;
            newVariable.DisplayRequiredFieldIndicator = original.DisplayRequiredFieldIndicator;
            newVariable.ExtraLargeCssClass = original.ExtraLargeCssClass;
            newVariable.FieldSize = original.FieldSize;
            newVariable.Help = original.Help;
            newVariable.Hint = original.Hint;
            newVariable.IncludeInMatrix = original.IncludeInMatrix;
            newVariable.IncludeMissingValuesForExpression = original.IncludeMissingValuesForExpression;
            newVariable.IndentLevel = original.IndentLevel;
            newVariable.InputMask = original.InputMask;
            newVariable.Instructions = original.Instructions;
            // The copy is always active, whatever state the original was in.
            newVariable.IsActive = true;
            newVariable.IsExportable = original.IsExportable;
            newVariable.LargeCssClass = original.LargeCssClass;
            newVariable.LayoutTemplateTypeId = original.LayoutTemplateTypeId;
            newVariable.LayoutTemplate = original.LayoutTemplate;
            newVariable.LeftColumnWidth = original.LeftColumnWidth;
            newVariable.MatrixFormat = original.MatrixFormat;
            newVariable.MediumCssClass = original.MediumCssClass;
            newVariable.MinValue = original.MinValue;
            newVariable.MaxValue = original.MaxValue;
            newVariable.Multiline = original.Multiline;
            newVariable.NotNumbered = original.NotNumbered;
            newVariable.NumberOfTextLines = original.NumberOfTextLines;
            newVariable.PageBreakAfter = original.PageBreakAfter;
            newVariable.PageBreakBefore = original.PageBreakBefore;
            newVariable.PlaceholderText = original.PlaceholderText;
            newVariable.PromptWidth = original.PromptWidth;
            newVariable.RequiredTypeId = original.RequiredTypeId;
            newVariable.RightColumnWidth = original.RightColumnWidth;
            newVariable.SmallCssClass = original.SmallCssClass;
            newVariable.TrackHistory = original.TrackHistory;
            newVariable.VariableTypeId = original.VariableTypeId;
            newVariable.VariableName = variableName;

            // The expression text is copied as-is, but it is rebuilt against this group's alias
            // provider and the new variable's code.
            if (original.VariableType == VariableType.NumericCalculation && original.VariableExpression != null)
            {
                var originalExpression = original.VariableExpression;
                newVariable.VariableExpression = new VariableExpression(VariableAliasProvider, newVariable.Code, originalExpression.Expression, originalExpression.UserDefinedFunctions);
            }

            // Pick-list elements and missing values are recreated through the new variable, so
            // they get new rows instead of sharing the original's.
            foreach (VariablePickListElement pickListElement in original.PickListElements)
            {
                var newPickListElement = (VariablePickListElement)newVariable.CreateNewPickListElement(pickListElement.PickListElementValue, pickListElement.DisplayName);
                newPickListElement.DataEntryOverride = pickListElement.DataEntryOverride;
                newPickListElement.DisplayOrder = pickListElement.DisplayOrder;
                newPickListElement.IsMissingValue = pickListElement.IsMissingValue;
            }

            foreach (VariableMissingValue missingValue in original.MissingValues)
            {
                var newMissingValue = newVariable.CreateNewMissingValue(missingValue.MissingValueBegin, missingValue.MissingValueEnd, missingValue.DisplayName);
                newMissingValue.DisplayOrder = missingValue.DisplayOrder;
            }
            return newVariable;
        }

        private static bool IsRequiredType(int requiredTypeId)
        {
            // Only the two Yes required types count as required. Any other id, including unknown
            // ones, counts as not required.
            return requiredTypeId == (int)RequiredType.YesValueCanBeNull || requiredTypeId == (int)RequiredType.YesValueCanNotBeNull;
        }

        private static DataRecordChange GetDataRecordChange(VariableDataSet.VariableRow variableRow)
        {
            // Unchanged and Detached rows map to None, which CalculateRequirednessChange treats as
            // no change.
            switch (variableRow.RowState)
            {
                case DataRowState.Added:
                    return DataRecordChange.Insert;
                case DataRowState.Modified:
                    return DataRecordChange.Update;
                case DataRowState.Deleted:
                    return DataRecordChange.Delete;
                default:
                    return DataRecordChange.None;
            }
        }

        private void LoadVariablesDictionaries(VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            foreach (var variableRow in variableDs.Variable)
            {
                // Deleted rows are skipped. Each remaining row becomes a Variable that shares this
                // group's tables and is indexed by identity and, when it has a code, by code.
                if (variableRow.RowState == DataRowState.Deleted) continue;
                var variableIdentity = (Identity)variableRow.VariableIdentity;
                var variable = Variable.CreateWithDbData(_userId, this, (int)variableIdentity, variableDs, pickListTable, missingValueTable);
                _variables.Add(variableIdentity, variable);
                if (!StringUtils.IsEmpty(variable.Code))
                {
                    _variablesByExportName.Add(variable.Code, variable);
                }
            }
        }

        internal void UpdateExpressionsAndLayoutWithNewExportName(string oldExportName, string newExportName)
        {
            // Nothing happens when the old name is empty or exactly equal to the new one. The
            // one-entry map then compares names without regard to case.
            if (StringUtils.IsEmpty(oldExportName) || oldExportName == newExportName) return;
            var newNamesFromOldNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { oldExportName, newExportName } };
            // Unlike the rewrite done on load, a rename also updates the Layout tokens.
            UpdateExpressionsAndLayoutWithOutDatedDataExportNames(newNamesFromOldNames, true);
        }

        internal void UpdateVariablesByExportNameDictionary(string originalDataExportName, string newDataExportName, Variable variable)
        {
            // The old key is removed before the new one is added. When there was no previous name,
            // only the add happens.
            if (!StringUtils.IsEmpty(originalDataExportName))
            {
                _variablesByExportName.Remove(originalDataExportName);
            }
            _variablesByExportName.Add(newDataExportName, variable);
        }

        private void UpdateExpressionsWithOutDatedDataExportNames()
        {
            // Runs at load time. Alias rows whose stored name differs from the current one give an
            // old-to-new map, and only the expressions are rewritten, not Layout.
            var newNamesFromOldNames = UpdateAliasRowsAndReturnAliasChanges();
            UpdateExpressionsAndLayoutWithOutDatedDataExportNames(newNamesFromOldNames, false);
        }

        private void UpdateExpressionsAndLayoutWithOutDatedDataExportNames(Dictionary<string, string> changes, bool includeLayout)
        {
            // No changes means nothing is rebuilt, so loading a group without renamed aliases
            // leaves its expressions and executables alone.
            if (changes == null || changes.Count == 0) return;
            var replacer = new DataExportNameReplacer(changes);

            if (VariableGroupExpression != null)
            {
                string newExpression = replacer.UpdateDataExportNames(VariableGroupExpression.Expression);
                string newUserDefinedFunctions = replacer.UpdateDataExportNames(VariableGroupExpression.UserDefinedFunctions);
                // Assigning through the property setter matters here: a changed expression nulls
                // the executable forms and refreshes the used-by flags.
                VariableGroupExpression = new VariableExpression(VariableAliasProvider, null, newExpression, newUserDefinedFunctions);
            }
            foreach (var iVariable in _variables)
            {
                var variable = (Variable) iVariable.Value;
                if (variable.VariableType == VariableType.NumericCalculation && variable.VariableExpression != null)
                {
                    string newExpression = replacer.UpdateDataExportNames(variable.VariableExpression.Expression);
                    string newUserDefinedFunctions = replacer.UpdateDataExportNames(variable.VariableExpression.UserDefinedFunctions);
                    // Each calculation variable's expression is rebuilt with its own code, so its
                    // alias resolution stays scoped to that variable.
                    variable.VariableExpression = new VariableExpression(VariableAliasProvider, variable.Code, newExpression, newUserDefinedFunctions);
                }
            }
            if (includeLayout && Layout != null)
            {
                // Going through the Layout setter also clears the cached layout export names.
                Layout = replacer.UpdateDataExportNames(Layout);
            }
        }

        private Dictionary<string, string> UpdateAliasRowsAndReturnAliasChanges()
        {
            // Maps each old alias to its new alias, ignoring case. For example, an alias row with
            // AGE and current alias AGE_YRS adds AGE → AGE_YRS and rewrites the row's
            // VariableAlias.
            var oldNamesFromNewNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var alias in _variableGroupDs.VariableGroupExpressionAlias)
            {
                // Deleted rows, rows with no current alias, and rows whose names differ only in
                // case are left unchanged.
                if (alias.RowState == DataRowState.Deleted) continue;
                if (alias.IsCurrentVariableAliasNull()) continue;
                string oldName = alias.VariableAlias;
                string newName = alias.CurrentVariableAlias;
                if (StringUtils.IsEqualIgnoreCase(oldName, newName)) continue;
                alias.VariableAlias = alias.CurrentVariableAlias;
                oldNamesFromNewNames.Add(oldName, newName);
            }
            foreach (var alias in _variableDs.VariableExpressionAlias)
            {
                if (alias.RowState == DataRowState.Deleted) continue;
                if (alias.IsCurrentVariableAliasNull()) continue;
                string oldName = alias.VariableAlias;
                string newName = alias.CurrentVariableAlias;
                // An old name already mapped from a group alias row is skipped, so the same rename
                // is recorded once and Dictionary.Add does not throw a duplicate-key error.
                if (StringUtils.IsEqualIgnoreCase(oldName, newName) || oldNamesFromNewNames.ContainsKey(oldName)) continue;
                alias.VariableAlias = alias.CurrentVariableAlias;
                oldNamesFromNewNames.Add(oldName, newName);
            }
            return oldNamesFromNewNames;
        }

        private void ResetExecutableExpressionAndUdf()
        {
            // Recomputes only when an expression exists and has changed. The consolidated results
            // are then copied into the row, including whether the expression has assignments.
            if (VariableGroupExpression == null || !HasVariableGroupExpressionChanged) return;
            ConsolidatedVariableGroupExpression.ResetExecutableExpressionAndUserDefinedFunctions();
            ExecutableExpression = ConsolidatedVariableGroupExpression.ExecutableExpression;
            ExecutableUserDefinedFunctions = ConsolidatedVariableGroupExpression.ExecutableUserDefinedFunctions;
            ExpressionHasAssignments = ConsolidatedVariableGroupExpression.HasAssignments;
        }

        private void ResetVariableGroupExpressionAliasTable()
        {
            // Unchanged expressions keep their alias rows. Otherwise every existing row is deleted
            // first, and rows are re-added only if an expression remains.
            if (!HasVariableGroupExpressionChanged) return;
            DeleteAllVariableGroupExpressionAliasRows();
            if (VariableGroupExpression == null) return;
            VariableGroupExpression.DependentVariables = null;
            foreach (string alias in ConsolidatedVariableGroupExpression.GetAliases())
            {
                // Each alias must resolve to a variable. An unknown alias stops the rebuild with a
                // CymeVikException naming it.
                Variable variable = VariableAliasProvider.GetVariableFromAlias(alias);
                if (variable == null)
                {
                    string message = "VariableGroupExpression has unknown alias name: " + alias;
                    var error = ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError(alias);
                    var valMessage = new ValidationMessage("InvalidAlias", alias);
                    throw new CymeVikException(message, error, valMessage);
                }
                AddNewVariableGroupExpressionAliasRow(variable, alias, false);
            }
            // Numeric calculation variables used inside the expression are recorded under their
            // own code as intermediate aliases.
            foreach (var numericCalcVariable in ConsolidatedVariableGroupExpression.NumericCalculationVariables)
            {
                AddNewVariableGroupExpressionAliasRow(numericCalcVariable, numericCalcVariable.Code, true);
            }
        }

        /// <summary>
        /// Using the generics version of this was causing internal compiler errors for our build server but not for visual studio.
        /// Had to use the longer winded, non generics version instead.
        /// </summary>
        private void DeleteAllVariableGroupExpressionAliasRows()
        {
            // Select() returns an array snapshot, so rows can be deleted during the loop without
            // changing the collection being enumerated.
            foreach (DataRow row in _variableGroupDs.VariableGroupExpressionAlias.Select())
            {
                var variableGroupExpressionAliasRow = (VariableGroupLinkDataSet.VariableGroupExpressionAliasRow)row;
                if (!variableGroupExpressionAliasRow.IsVariableGroupExpressionAliasIdNull())
                {  // If there is already an id and we delete the row AND we accept changes the row is marked for deletion,
                   // so to avoid an error we mark the alias with something so that is does not equal the id.
                    variableGroupExpressionAliasRow.CurrentVariableAlias = null;
                    // Accepting the null alias first makes it part of the row's original version,
                    // so the Delete below marks a saved row Deleted instead of removing it.
                    variableGroupExpressionAliasRow.AcceptChanges();
                }
                // Rows never saved, with no id, are Added, so Delete removes them from the table
                // outright.
                variableGroupExpressionAliasRow.Delete();
            }
        }

        private void CreateExpressionRowIfDoesNotExist()
        {
            if (_expressionRow == null)
            {
                // A new row is tied to this group's identity and stamped with the current user.
                var newRow = _variableGroupDs.VariableGroupExpression.NewVariableGroupExpressionRow();
                newRow.VariableGroupIdentity = (int)VariableGroupIdentity;
                newRow.LastUpdateUserId = _userId;
                _variableGroupDs.VariableGroupExpression.AddVariableGroupExpressionRow(newRow);
                _expressionRow = newRow;
            }
            else if (_expressionRow.RowState == DataRowState.Deleted)
            {
                // RejectChanges undoes the pending delete, and the four text columns are then
                // cleared so old expression text is not brought back with the row.
                _expressionRow.RejectChanges();
                _expressionRow.Expression = null;
                _expressionRow.UserDefinedFunctions = null;
                _expressionRow.ExecutableExpression = null;
                _expressionRow.ExecutableUserDefinedFunctions = null;
            }
        }

        /// <summary>
        /// The net effect of this method is that if the expression row is added (was never persisted) then changes to the expression row
        /// are removed. If the expression row existed in the database, then changes are just flagged for deletion. It is marked for
        /// deletion when the row is Updated in the database. If the expression row doesn't exist, then nothing happens.
        /// </summary>
        private bool RemoveExpressionRowIfOneExists()
        {
            if (_expressionRow == null) return false;
            if (_expressionRow.RowState == DataRowState.Deleted) return false;
            if (_expressionRow.RowState == DataRowState.Added)
            {
                _expressionRow.Delete();
                // An Added row is detached by Delete, so the reference is dropped and the next
                // write creates a fresh row.
                _expressionRow = null;
                return true;
            }
            // A saved row stays referenced in the Deleted state, so
            // CreateExpressionRowIfDoesNotExist can revive it if an expression is set again before
            // saving.
            _expressionRow.Delete();
            return true;
        }

        private void AddNewVariableGroupExpressionAliasRow(Variable aliasVariable, string alias, bool isIntermediateVariable)
        {
            var dt = _variableGroupDs.VariableGroupExpressionAlias;
            bool isExternalToVariableGroup = VariableGroupIdentity != aliasVariable.VariableGroupIdentity;
            // System variables are matched on SystemVariableId, and every other variable on
            // VariableId.
            string columnName = aliasVariable.IsSystemVariable ? "SystemVariableId" : "VariableId";
            // For example, variable 42 inside the group and not intermediate gives "VariableId=42
            // AND IsExternalToVariableGroup=False AND IsIntermediateVariable=False".
            string filter = $"{columnName}={aliasVariable.VariableId} AND {dt.IsExternalToVariableGroupColumn}={isExternalToVariableGroup} AND {dt.IsIntermediateVariableColumn}={isIntermediateVariable}";
            // Only rows deleted by DeleteAllVariableGroupExpressionAliasRows are searched, so an
            // existing alias is revived instead of being deleted and inserted again.
            var rows = dt.Select(filter, "", DataViewRowState.Deleted);
            VariableGroupLinkDataSet.VariableGroupExpressionAliasRow variableGroupExpressionAliasRow;
            if (rows.Length == 0)
            {
                variableGroupExpressionAliasRow = _variableGroupDs.VariableGroupExpressionAlias.NewVariableGroupExpressionAliasRow();
                variableGroupExpressionAliasRow.VariableGroupIdentity = (int)VariableGroupIdentity;
                variableGroupExpressionAliasRow.IsIntermediateVariable = isIntermediateVariable;
                variableGroupExpressionAliasRow.IsExternalToVariableGroup = isExternalToVariableGroup;
                variableGroupExpressionAliasRow.VariableAlias = alias;
                if (aliasVariable.IsSystemVariable) variableGroupExpressionAliasRow.SystemVariableId = aliasVariable.VariableId;
                else variableGroupExpressionAliasRow.VariableId = aliasVariable.VariableId;
                _variableGroupDs.VariableGroupExpressionAlias.AddVariableGroupExpressionAliasRow(variableGroupExpressionAliasRow);
            }
            else
            {
                variableGroupExpressionAliasRow = (VariableGroupLinkDataSet.VariableGroupExpressionAliasRow)rows[0]; // There shouldn't ever be more than one row.
                // RejectChanges restores the row to its accepted version. The alias text is then
                // updated only if it differs.
                variableGroupExpressionAliasRow.RejectChanges();
                if (variableGroupExpressionAliasRow.VariableAlias != alias) variableGroupExpressionAliasRow.VariableAlias = alias;
            }
        }

        private bool HasVariableGroupExpressionChanged
        {
            get
            {
                // No expression row means nothing changed.
                if (_expressionRow == null) return false;

                // Both executables being null means they still need computing, so this counts as a
                // change.
                if (ExecutableExpression == null && ExecutableUserDefinedFunctions == null) return true;

                if (_expressionRow.RowState == DataRowState.Unchanged) return false;
                // Rows that are Added or Deleted always count as changed.
                if (_expressionRow.RowState == DataRowState.Added || _expressionRow.RowState == DataRowState.Deleted) return true;
                if (_expressionRow.RowState == DataRowState.Modified)
                {
                    // A modified row counts as changed only when the executable expression or the
                    // executable user-defined functions differ from their original values
                    // according to StringUtils.IsEqualAfterTrim.
                    string originalVariableValue = _expressionRow.GetOriginalStringValue(_variableGroupDs.VariableGroupExpression.ExecutableExpressionColumn);
                    string newVariableValue = _expressionRow.GetStringValue(_variableGroupDs.VariableGroupExpression.ExecutableExpressionColumn);
                    string originalUdfValue = _expressionRow.GetOriginalStringValue(_variableGroupDs.VariableGroupExpression.ExecutableUserDefinedFunctionsColumn);
                    string newUdfValue = _expressionRow.GetStringValue(_variableGroupDs.VariableGroupExpression.ExecutableUserDefinedFunctionsColumn);
                    return !StringUtils.IsEqualAfterTrim(originalVariableValue, newVariableValue) ||
                           !StringUtils.IsEqualAfterTrim(originalUdfValue, newUdfValue);
                }
                return false;
            }
        }

        private void AddDependentVariablesToList(IList externalVariableDependencies, VariableExpression variableExpression)
        {
            foreach (KeyValuePair<string, IVariable> pair in variableExpression.DependentVariables)
            {
                // The key is an export name. Names found in this group's dictionary are internal,
                // so only variables from other groups are considered.
                if (!_variablesByExportName.Contains(pair.Key))
                {
                    var variable = (Variable)pair.Value;
                    // Numeric calculation variables and variables already in the list are left
                    // out.
                    if (variable.VariableTypeId != VariableType.NumericCalculation.Id && !externalVariableDependencies.Contains(variable))
                    {
                        externalVariableDependencies.Add(pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Checks both the VariableGroup and all child Variables to see if there is another VariableGroup or Variable with the same name.
        /// </summary>
        public bool IsVariableNameUnique(string name)
        {
            // Scans this group's variable rows, skipping deleted, detached and unnamed ones, and
            // compares names without regard to case.
            return _variableDs.Variable.FirstOrDefault(v => v.RowState != DataRowState.Deleted && v.RowState != DataRowState.Detached && !v.IsVariableNameNull() && StringUtils.IsEqualIgnoreCase(v.VariableName, name)) == null;
        }

        #region Overrides

        public override bool Equals(object o)
        {
            // Two groups are equal when their VariableGroupId values match, regardless of revision
            // or content. GetHashCode uses the same id.
            var oVariableGroup = (IVariableGroup)o;
            return VariableGroupId == oVariableGroup.VariableGroupId;
        }


        public override int GetHashCode()
        {
            return VariableGroupId.GetHashCode();
        }

        public override string ToString()
        {
            return $"{VariableGroupId} - {VariableGroupName}";
        }

        #endregion


        #region Metadata

        /// <summary>
        /// Every instance returns the same shared metadata object.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public class ClassMetadata
        {
            /// <summary>
            /// Created once, when the class is first used, and never replaced.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            private ClassMetadata() { }

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public readonly PropertyMetadata VariableGroupIdentity = new PropertyMetadata(nameof(VariableGroupIdentity), true, null, typeof(int), false);
            public readonly PropertyMetadata VariableGroupId = new PropertyMetadata(nameof(VariableGroupId), true, null, typeof(int), false);
            public readonly PropertyMetadata Revision = new PropertyMetadata(nameof(Revision), true, null, typeof(int), false);
            public readonly PropertyMetadata CustomerId = new PropertyMetadata(nameof(CustomerId), true, null, typeof(int), false);
            public readonly PropertyMetadata ProjectId = new PropertyMetadata(nameof(ProjectId), false, null, typeof(int), false);
            public readonly PropertyMetadata VariableGroupName = new PropertyMetadata(nameof(VariableGroupName), true, 80, typeof(string), false);
            public readonly PropertyMetadata IsPublished = new PropertyMetadata(nameof(IsPublished), true, null, typeof(bool), false);
            public readonly PropertyMetadata Layout = new PropertyMetadata(nameof(Layout), false, 0, typeof(string), false);
            public readonly PropertyMetadata DisplayOrder = new PropertyMetadata(nameof(DisplayOrder), true, null, typeof(int), false);
            public readonly PropertyMetadata DisplayOrderNew = new PropertyMetadata(nameof(DisplayOrder), false, null, typeof(decimal), false);        // so displayOrder keeps its int type
            public readonly PropertyMetadata DisplayVariableNumbers = new PropertyMetadata(nameof(DisplayVariableNumbers), false, null, typeof(bool), false);
            public readonly PropertyMetadata CssClass = new PropertyMetadata(nameof(CssClass), false, 80, typeof(string), false);
            public readonly PropertyMetadata DefaultAnswerWidth = new PropertyMetadata(nameof(DefaultAnswerWidth), true, 10, typeof(int), false);
            public readonly PropertyMetadata DefaultLeftColumnWidth = new PropertyMetadata(nameof(DefaultLeftColumnWidth), false, null, typeof(int), false);
            public readonly PropertyMetadata DefaultRightColumnWidth = new PropertyMetadata(nameof(DefaultRightColumnWidth), false, null, typeof(int), false);
            public readonly PropertyMetadata DefaultPromptWidth = new PropertyMetadata(nameof(DefaultPromptWidth), true, 10, typeof(int), false);
            public readonly PropertyMetadata CategoryId = new PropertyMetadata(nameof(CategoryId), true, null, typeof(int), false);
            public readonly PropertyMetadata Description = new PropertyMetadata(nameof(Description), false, 500, typeof(string), false);
            public readonly PropertyMetadata LayoutTemplateTypeId = new PropertyMetadata(nameof(LayoutTemplateTypeId), false, null, typeof(int), false);
            public readonly PropertyMetadata LayoutTemplateHeader = new PropertyMetadata(nameof(LayoutTemplateHeader), false, 0, typeof(string), false);
            public readonly PropertyMetadata LayoutTemplate = new PropertyMetadata(nameof(LayoutTemplate), false, 0, typeof(string), false);
            public readonly PropertyMetadata LayoutTemplateFooter = new PropertyMetadata(nameof(LayoutTemplateFooter), false, 0, typeof(string), false);
            public readonly PropertyMetadata LayoutTemplateOverrideHeader = new PropertyMetadata(nameof(LayoutTemplateOverrideHeader), false, 0, typeof(string), false);
            public readonly PropertyMetadata LayoutTemplateOverrideFooter = new PropertyMetadata(nameof(LayoutTemplateOverrideFooter), false, 0, typeof(string), false);
            public readonly PropertyMetadata IsActive = new PropertyMetadata(nameof(IsActive), true, null, typeof(bool), false);
            public readonly PropertyMetadata IsNameDisplayed = new PropertyMetadata(nameof(IsNameDisplayed), true, null, typeof(bool), false);
            public readonly PropertyMetadata HasPageBreakBefore = new PropertyMetadata(nameof(HasPageBreakBefore), true, null, typeof(bool), false);
            public readonly PropertyMetadata IsElectronicSignatureRequired = new PropertyMetadata(nameof(IsElectronicSignatureRequired), true, null, typeof(bool), false);
            public readonly PropertyMetadata AllowOtherProjectsToCopy = new PropertyMetadata(nameof(AllowOtherProjectsToCopy), true, null, typeof(bool), false);
            public readonly PropertyMetadata AllowSubjectsToEnterData = new PropertyMetadata(nameof(AllowSubjectsToEnterData), true, null, typeof(bool), false);
            public readonly PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata(nameof(AllowDoubleDataEntry), true, null, typeof(bool), false);
            public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata(nameof(LastUpdateUserId), true, null, typeof(int), false);
            public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata(nameof(LastUpdateDate), true, null, typeof(DateTime), false);
        }

        #endregion

        /// <summary>
        /// Matches layout tokens such as "[[ #AGE ]]", allowing optional spaces inside the brackets
        /// and an optional trailing &lt;br&gt;, &lt;br/&gt; or &lt;br /&gt;. Group 1 holds the
        /// word-character export name and group 2 holds the break tag. The match ignores case.
        /// </summary>
        public static Regex VariableGroupLayoutVariableRegex = new Regex(@"\[\[\s*#\b(?<1>[\w]+)\b\s*\]\](?<2><br\s*?/?>)?", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    }
}
