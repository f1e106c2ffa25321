/*
 * Represents one survey variable as a live view over typed DataSet rows. Most properties read or
 * write a column of the variable's row through DataSetUtils, and each write also records the
 * current user in LastUpdateUserIdColumn. Instances come only from CreateWithDbData, which locates
 * existing rows by identity, or CreateNew, which adds a defaulted row. The expression text lives
 * in a separate VariableExpression row that is created on demand and deleted when the expression
 * is cleared, and expression or export-name changes are passed to the parent VariableGroup.
 * CleanVariableAttributes, ResetExecutableExpressionAndUdf and ResetExpressionAliasTable remove
 * settings the variable type cannot have and rebuild the derived expression data and alias rows.
 * Pick-list elements and missing values are kept in value-sorted dictionaries loaded from their
 * own tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Sealed entity with a private constructor, so the static factories are its only way in.
    /// Ordering for sorting goes through EntityUtils.CompareOrderedEntities, and the Code, Name and
    /// EntityId interface members are aliases for DataExportName, VariableName and VariableId.
    /// </summary>
    public sealed class Variable : IVariableExt, IVariable, ICodedEntity, IDescriptiveEntity, IEntity, IOrderedEntity, IPickListElementEntity
        , IComparable, IComparable<Variable>
    {
        #region Constructors

        /// <summary>
        /// Only stores the three tables. _thisRow and _userId stay unset until InitForDbData or
        /// InitNew runs, which is why construction is wrapped by CreateWithDbData and CreateNew.
        /// </summary>
        private Variable(VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable picklistTable, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            this._variableDs               = variableDs;
            this._pickListTable            = picklistTable;
            this._missingValueTable        = missingValueTable;
        }

        #endregion //  Constructors

        #region Properties

        /// <summary>
        /// Written by hand instead of through DataSetUtils.SetStringValue, because the incoming
        /// text is normalised before it is compared with the stored value.
        /// </summary>
        public string AnswerControlSuffix
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.AnswerControlSuffixColumn);
            set
            {
                string newValueAsString;
                // Null and empty input pass through unchanged, so both count as "no suffix" in the
                // comparison below.
                if (string.IsNullOrEmpty(value))
                {
                    newValueAsString     = value;
                }
                else
                {
                    // Matches the tag case-insensitively, so "<br>", "<Br>" and "<BR>" all become
                    // Environment.NewLine.
                    newValueAsString = Regex.Replace(value, "<BR>", Environment.NewLine, RegexOptions.IgnoreCase | RegexOptions.Singleline);

                    // Trailing whitespace of any kind is removed, but at the start only spaces and
                    // tabs are stripped, so a leading line break produced from a leading <BR> is
                    // kept. Example: "  <br>kg " first becomes "  " + NewLine + "kg ", then
                    // NewLine + "kg".
                    newValueAsString = newValueAsString.TrimEnd().TrimStart(new char[] { ' ', '\t' });
                }

                DataColumn variableCol     = this._variableDs.Variable.AnswerControlSuffixColumn;
                DataColumn variableUserCol = this._variableDs.Variable.LastUpdateUserIdColumn;

                // Four outcomes. Column null and new value empty: nothing is written. Column null
                // and value non-empty: the value is stored. Column set and new value empty: the
                // column goes back to DBNull. Column set and value different: it is overwritten.
                // An identical value is never reassigned, so the row's RowState and
                // LastUpdateUserId stay untouched.
                if (this._thisRow.IsNull(variableCol))
                {
                    if (!newValueAsString.IsEmpty())
                    {
                        this._thisRow[variableCol] = newValueAsString;
                        this._thisRow[variableUserCol] = this._userId;
                    }
                }
                else
                {
                    if (newValueAsString.IsEmpty())
                    {
                        this._thisRow[variableCol]     = DBNull.Value;
                        this._thisRow[variableUserCol] = this._userId;
                    }
                    else if (newValueAsString != (string) this._thisRow[variableCol])
                    {
                        this._thisRow[variableCol]     = newValueAsString;
                        this._thisRow[variableUserCol] = this._userId;
                    }
                }
            }
        }


        public int? AnswerWidth
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.AnswerWidthColumn);
            // Most setters in this class follow this shape. The helper receives the target column
            // plus LastUpdateUserIdColumn and _userId, so it can stamp the row with the editing
            // user as it writes the value.
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.AnswerWidthColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool AllowDoubleDataEntry
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.AllowDoubleDataEntryColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.AllowDoubleDataEntryColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool IncludeInMatrix
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IncludeInMatrixColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.IncludeInMatrixColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool MatrixFormat
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.MatrixFormatColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.MatrixFormatColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool PageBreakBefore
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.PageBreakBeforeColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.PageBreakBeforeColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool PageBreakAfter
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.PageBreakAfterColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.PageBreakAfterColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool SubjectSearchParameter
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.SubjectSearchParameterColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.SubjectSearchParameterColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Built lazily from VariableExpression.Consolidate() and cached in
        /// _consolidatedVariableExpression. The cache is cleared by the VariableExpression setter
        /// and by NullOutConsolidatedAndExecutableExpressions. When there is no expression the
        /// result is null, nothing is cached, and the check repeats on every read.
        /// </summary>
        public VariableExpression ConsolidatedVariableExpression => this._consolidatedVariableExpression ?? (this._consolidatedVariableExpression = this.VariableExpression?.Consolidate());

        public string CssClass
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.CssClassColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.CssClassColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string SmallCssClass
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.SmallCssClassColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.SmallCssClassColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string MediumCssClass
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.MediumCssClassColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.MediumCssClassColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string LargeCssClass
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.LargeCssClassColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.LargeCssClassColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string ExtraLargeCssClass
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.ExtraLargeCssClassColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.ExtraLargeCssClassColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int DisplayOrder
        {
            get => DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.DisplayOrderColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.DisplayOrderColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Plain in-memory value that is not stored in the data row and is excluded from JSON
        /// serialisation. It is therefore lost whenever the entity is rebuilt from the DataSet.
        /// </summary>
        [JsonIgnore]
        public double? DisplayOrderNew{ get; set; }

        public string DataEntryPrompt
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.DataEntryPromptColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.DataEntryPromptColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string DataExportName
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.DataExportNameColumn);
            set
            {
                // The old name is read before the write, because the parent group needs both names
                // to re-key its lookup and rewrite references.
                string oldValue = this.DataExportName;
                // The parent group is notified only when SetStringValue reports that the column
                // actually changed. It first re-keys its export-name dictionary for this variable,
                // then rewrites expressions and layout that used oldValue. With no parent group,
                // only the column changes.
                if (DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.DataExportNameColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId))
                {
                    this._parentVariableGroup?.UpdateVariablesByExportNameDictionary(oldValue, value, this);
                    this._parentVariableGroup?.UpdateExpressionsAndLayoutWithNewExportName(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Reads the DataRowVersion.Original value and falls back to the current value whenever the
        /// helper yields null.
        /// </summary>
        public string DataExportNameOriginal => DataSetUtils.GetOriginalStringValue(this._thisRow, this._variableDs.Variable.DataExportNameColumn) ?? this.DataExportName;

        public string Description
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.DescriptionColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.DescriptionColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public short? DecimalPoints
        {
            get => DataSetUtils.GetNullableShortValue(this._thisRow, this._variableDs.Variable.DecimalPointsColumn);
            set => DataSetUtils.SetShortValue(this._thisRow, this._variableDs.Variable.DecimalPointsColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string DefaultValue
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.DefaultValueColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.DefaultValueColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string DefaultValueOriginal
        {
            get
            {
                // Only Modified and Deleted rows are read through the Original version. A Deleted
                // row's current values cannot be read at all, and an Added or Unchanged row has no
                // pending edit, so it simply returns DefaultValue. A DBNull original becomes
                // String.Empty here, while the FieldSize and IsActive variants return null.
                if (this._thisRow != null && (this._thisRow.RowState == DataRowState.Deleted || this._thisRow.RowState == DataRowState.Modified))
                {
                    object obj = this._thisRow["DefaultValue", DataRowVersion.Original];
                    return obj == DBNull.Value ? String.Empty : (string) obj;
                }

                return this.DefaultValue;
            }
        }

        public int? FieldSize
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.FieldSizeColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.FieldSizeColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int? FieldSizeOriginal
        {
            get
            {
                if (this._thisRow != null && (this._thisRow.RowState == DataRowState.Deleted || this._thisRow.RowState == DataRowState.Modified))
                {
                    object obj = this._thisRow["FieldSize", DataRowVersion.Original];
                    // Same pattern as DefaultValueOriginal, but a DBNull original maps to a null
                    // int instead of an empty value.
                    return obj == DBNull.Value ? (int?) null : (int) obj;
                }

                // For rows without a pending edit this returns the same value as FieldSize, null
                // included.
                return this.FieldSize.HasValue ? this.FieldSize.Value : (int?) null;
            }
        }

        public bool IncludeMissingValuesForExpression
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IncludeMissingValuesForExpressionColumn);

            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.IncludeMissingValuesForExpressionColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool HasData
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.HasDataColumn);
            // Read-only in practice: the flag comes from the loaded row, and any attempt to assign
            // it throws.
            set => throw new Exception("This property cannot be changed using its setter");
        }

        /// <summary>
        /// Used only by IsDeletable; the flag is loaded with the row and is never written here.
        /// </summary>
        private bool HasAuditData => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.HasAuditDataColumn);

        /// <summary>
        /// Decides whether the stored derived expression data (alias rows, consolidated and
        /// executable text) is stale.
        /// </summary>
        public bool HasVariableExpressionChanged
        {
            get
            {
                // With no expression row there is nothing to regenerate.
                if (this._expressionRow == null)
                {
                    return false;
                }

                // A null executable expression means it was never generated or was cleared by the
                // VariableExpression setter. A Deleted expression row also lands here, because the
                // getter returns null for it.
                if (this.ExecutableExpression == null)
                {
                    return true;
                }

                if (this._expressionRow.RowState == DataRowState.Unchanged)
                {
                    return false;
                }

                // A newly added row always needs generation. A deleted one needs its aliases
                // removed.
                if (this._expressionRow.RowState == DataRowState.Added || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return true;
                }

                // For an edited row only the Expression and UserDefinedFunctions texts matter.
                // Original and current values are compared with IsEqualAfterTrim, so edits
                // confined to other columns, such as the consolidated or executable text, report
                // no change.
                if (this._expressionRow.RowState == DataRowState.Modified)
                {
                    string oldExpression = DataSetUtils.GetOriginalStringValue(_expressionRow, _variableDs.VariableExpression.ExpressionColumn);
                    string newExpression = DataSetUtils.GetStringValue(_expressionRow, _variableDs.VariableExpression.ExpressionColumn);

                    string oldUdf = DataSetUtils.GetOriginalStringValue(_expressionRow, _variableDs.VariableExpression.UserDefinedFunctionsColumn);
                    string newUdf = DataSetUtils.GetStringValue(_expressionRow, _variableDs.VariableExpression.UserDefinedFunctionsColumn);

                    return !oldExpression.IsEqualAfterTrim(newExpression) || !oldUdf.IsEqualAfterTrim(newUdf);
                }

                return false;
            }
        }

        public int? IndentLevel
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.IndentLevelColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.IndentLevelColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool IsActive
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IsActiveColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.IsActiveColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool? IsActiveOriginal
        {
            get
            {
                if (this._thisRow != null && (this._thisRow.RowState == DataRowState.Deleted || this._thisRow.RowState == DataRowState.Modified))
                {
                    object obj = this._thisRow["IsActive", DataRowVersion.Original];
                    return obj == DBNull.Value ? (bool?) null : (bool) obj;
                }

                return this.IsActive;
            }
        }

        public bool IsDeathDate
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IsDeathDateColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.IsDeathDateColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// True only when the variable row has a pending deletion. Added rows that were deleted are
        /// detached rather than Deleted, so they report false.
        /// </summary>
        public bool IsDeleted => this._thisRow.RowState == DataRowState.Deleted || this._thisRow.RowState == DataRowState.Deleted;

        //Can be deleted only if it has no data, no audit, is not part of layout and is not used externally
        public bool IsDeletable => !this.HasData && !this.HasAuditData && 
                                                   !this.IsUsedInExternalExpression && !this.IsUsedInSubjectReport && 
                                                   !this.UsedByExpressionInVariableGroup && !this.UsedInDataSets && 
                                                   !this.UsedInIntervalVariableSetting && !this.UsedInLayout;

        public bool IsDiscontinuationDate
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IsDiscontinuationDateColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.IsDiscontinuationDateColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool IsExportable
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IsExportableColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.IsExportableColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Both flags derive from RequiredType. No means not required and nullable,
        /// YesValueCanNotBeNull means required and not nullable, and any other value means required
        /// but nullable.
        /// </summary>
        public bool IsNullable => this.RequiredType != RequiredType.YesValueCanNotBeNull;

        public bool IsRequired => this.RequiredType != RequiredType.No;

        public bool IsUsedInExternalExpression => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IsUsedInExternalExpressionColumn);

        public bool IsUsedInSubjectReport => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.IsUsedInSubjectReportColumn);

        public string Help
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.HelpColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.HelpColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string Hint
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.HintColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.HintColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string InputMask
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.InputMaskColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.InputMaskColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string Instructions
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.InstructionsColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.InstructionsColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string LayoutTemplate
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.LayoutTemplateColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.LayoutTemplateColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Direct cast of LayoutTemplateTypeId, so an unset column yields the enum member with
        /// value 0.
        /// </summary>
        public LayoutTemplateType LayoutTemplateType => (LayoutTemplateType) this.LayoutTemplateTypeId;

        public int? LeftColumnWidth
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.LeftColumnWidthColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.LeftColumnWidthColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int LayoutTemplateTypeId
        {
            get
            {
                // The nullable read comes first so that a DBNull column returns 0 instead of
                // reaching GetIntValue with no value.
                int? pos = DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.LayoutTemplateTypeIdColumn);
                return pos == null ? 0 : DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.LayoutTemplateTypeIdColumn);
            }

            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.LayoutTemplateTypeIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string MaxValue
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.MaxValueColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.MaxValueColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string MaxValueOriginal => DataSetUtils.GetOriginalStringValue(this._thisRow, this._variableDs.Variable.MaxValueColumn);

        public string MinValue
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.MinValueColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.MinValueColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string MinValueOriginal => DataSetUtils.GetOriginalStringValue(this._thisRow, this._variableDs.Variable.MinValueColumn);

        /// <summary>
        /// Returns a freshly built list from the map's sorted values on every call. Adding to or
        /// removing from that list does not change the variable; use the Create and Delete methods
        /// below instead.
        /// </summary>
        public IList<IMissingValue> MissingValues => this._missingValueMap.List.Cast<IMissingValue>().ToList();

        public bool Multiline
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.MultilineColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.MultilineColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool TrackHistory
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.TrackHistoryColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.TrackHistoryColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int? NumberOfTextLines
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.NumberOfTextLinesColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.NumberOfTextLinesColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool NotNumbered
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.NotNumberedColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.NotNumberedColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }
        public string PlaceholderText
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.PlaceholderTextColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.PlaceholderTextColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Like MissingValues, a new snapshot list in the map's sorted order on each call.
        /// </summary>
        public IList<IPickListElement> PickListElements => this._pickListMap.List.Cast<IPickListElement>().ToList();

        public int? PromptWidth
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.PromptWidthColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.PromptWidthColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public RequiredType RequiredType
        {
            get => (RequiredType) this.RequiredTypeId;
            // Routes through RequiredTypeId so the write also records the editing user.
            set => this.RequiredTypeId = (int) value;
        }

        public int? RightColumnWidth
        {
            get => DataSetUtils.GetNullableIntValue(this._thisRow, this._variableDs.Variable.RightColumnWidthColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.RightColumnWidthColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public bool DisplayRequiredFieldIndicator
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.DisplayRequiredFieldIndicatorColumn);
            set => DataSetUtils.SetBooleanValue(this._thisRow, this._variableDs.Variable.DisplayRequiredFieldIndicatorColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int RequiredTypeId
        {
            get => DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.RequiredTypeIdColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.RequiredTypeIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Returns null only when the original column value is DBNull. Rows without a pending edit
        /// return the current id.
        /// </summary>
        public int? RequiredTypeIdOriginal
        {
            get
            {
                if (this._thisRow != null && (this._thisRow.RowState == DataRowState.Deleted || this._thisRow.RowState == DataRowState.Modified))
                {
                    object obj = this._thisRow["RequiredTypeId", DataRowVersion.Original];
                    return obj == DBNull.Value ? (int?) null : (int) obj;
                }

                return this.RequiredTypeId;
            }
        }

        /// <summary>
        /// Dependency flag maintained by the parent group. Unlike the other setters it does not
        /// stamp LastUpdateUserId.
        /// </summary>
        public bool UsedByExpressionInVariableGroup
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.UsedByExpressionInVariableGroupColumn);
            set
            {
                if (this._thisRow == null)
                {
                    return;
                }

                DataRowState state = this._thisRow.RowState;

                // Deleted and Detached rows cannot take new values, so assignments to them are
                // ignored.
                if (state == DataRowState.Deleted || state == DataRowState.Detached)
                {
                    return;
                }

                if (this._thisRow.UsedByExpressionInVariableGroup == value)
                {
                    return;
                }

                this._thisRow.UsedByExpressionInVariableGroup = value;

                // If the row had no pending edits, the change is accepted at once so this flag
                // alone never marks the row Modified. Rows that are already Added or Modified are
                // left as they are, because AcceptChanges would also commit their real pending
                // edits.
                if (state == DataRowState.Unchanged)
                {
                    this._thisRow.AcceptChanges();
                }
            }
        }

        public bool UsedInDataSets
        {
            get => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.UsedInDataSetsColumn);
            // Read-only in practice, like HasData: the setter always throws.
            set => throw new Exception("This property cannot be changed using its setter");
        }

        public bool UsedInIntervalVariableSetting => DataSetUtils.GetBooleanValue(this._thisRow, this._variableDs.Variable.UsedInIntervalVariableSettingColumn);

        /// <summary>
        /// Asks the parent group for the export names placed in its explicit layout. A null list
        /// counts as not used. This property needs _parentVariableGroup to be set.
        /// </summary>
        public bool UsedInLayout => this._parentVariableGroup.GetExplicitLayoutDataExportNames()?.Contains(this.DataExportName) ?? false;

        public VariableDataSet VariableDataSet => this._variableDs;

        public int VariableGroupId
        {
            get => DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.VariableGroupIdColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.VariableGroupIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int VariableGroupIdentity
        {
            get => DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.VariableGroupIdentityColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.VariableGroupIdentityColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public Identity VariableIdentity
        {
            // Throws if the variable has no row, for example when CreateWithDbData was given an
            // identity that FindByVariableIdentity could not locate.
            get => this._thisRow != null ? (Identity) this._thisRow.VariableIdentity : throw new Exception("VariableIdentity cannot be null");
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.VariableIdentityColumn, (int) value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int VariableId
        {
            get => this._thisRow != null ? this._thisRow.VariableId : throw new Exception("VariableId cannot be null");
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.VariableIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public int VariableVersion
        {
            get => this._thisRow != null ? this._thisRow.Revision : throw new Exception("VariableVersion cannot be null");
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.RevisionColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }
        public string VariableName
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.VariableNameColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.VariableNameColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public VariablePickListElementDataSet.VariablePickListElementDataTable VariablePickListElementTable => this._pickListTable;

        public VariableType VariableType
        {
            get => VariableType.GetByInt(this.VariableTypeId);
            set => this.VariableTypeId = value.Id;
        }

        public int VariableTypeId
        {
            get => DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.VariableTypeIdColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.VariableTypeIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string GlobalId
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.GlobalIdColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.GlobalIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        public string CurrentVariableGlobalId
        {
            get => DataSetUtils.GetStringValue(this._thisRow, this._variableDs.Variable.CurrentVariableGlobalIdColumn);
            set => DataSetUtils.SetStringValue(this._thisRow, this._variableDs.Variable.CurrentVariableGlobalIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// The consolidated pair is private and written only by ResetExpressionAliasTable and the
        /// clearing paths. The getters return null while the expression row is absent or Deleted,
        /// because a deleted row's current values cannot be read.
        /// </summary>
        private string ConsolidatedExpression
        {
            get
            {
                if (this._expressionRow == null || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return null;
                }

                return DataSetUtils.GetStringValue(this._expressionRow, this._variableDs.VariableExpression.ConsolidatedExpressionColumn);
            }
            set
            {
                // Any write, including null, first makes sure a live expression row exists,
                // reviving a deleted one if needed.
                this.CreateExpressionRowIfDoesNotExist();
                DataSetUtils.SetStringValue(this._expressionRow, this._variableDs.VariableExpression.ConsolidatedExpressionColumn, value, this._variableDs.VariableExpression.LastUpdateUserIdColumn, this._userId);
            }
        }

        private string ConsolidatedUserDefinedFunctions
        {
            get
            {
                if (this._expressionRow == null || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return null;
                }

                return DataSetUtils.GetStringValue(this._expressionRow, this._variableDs.VariableExpression.ConsolidatedUserDefinedFunctionsColumn);
            }
            set
            {
                this.CreateExpressionRowIfDoesNotExist();
                DataSetUtils.SetStringValue(this._expressionRow, this._variableDs.VariableExpression.ConsolidatedUserDefinedFunctionsColumn, value, this._variableDs.VariableExpression.LastUpdateUserIdColumn, this._userId);
            }
        }

        /// <summary>
        /// Generated text. The VariableExpression setter nulls it, and
        /// ResetExecutableExpressionAndUdf fills it in again; a null value here is what
        /// HasVariableExpressionChanged treats as "needs regeneration".
        /// </summary>
        public string ExecutableExpression
        {
            get
            {
                if (this._expressionRow == null || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return null;
                }

                return DataSetUtils.GetStringValue(this._expressionRow, this._variableDs.VariableExpression.ExecutableExpressionColumn);
            }
            set
            {
                this.CreateExpressionRowIfDoesNotExist();
                DataSetUtils.SetStringValue(this._expressionRow, this._variableDs.VariableExpression.ExecutableExpressionColumn, value, this._variableDs.VariableExpression.LastUpdateUserIdColumn, this._userId);
            }
        }

        public string ExecutableUserDefinedFunctions
        {
            get
            {
                if (this._expressionRow == null || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return null;
                }

                return DataSetUtils.GetStringValue(this._expressionRow, this._variableDs.VariableExpression.ExecutableUserDefinedFunctionsColumn);
            }
            set
            {
                this.CreateExpressionRowIfDoesNotExist();
                DataSetUtils.SetStringValue(this._expressionRow, this._variableDs.VariableExpression.ExecutableUserDefinedFunctionsColumn, value, this._variableDs.VariableExpression.LastUpdateUserIdColumn, this._userId);
            }
        }

        /// <summary>
        /// Raw expression text as the user entered it. Prefer the VariableExpression property,
        /// which keeps this column, the caches and the parent group in step.
        /// </summary>
        public string Expression
        {
            get
            {
                if (this._expressionRow == null || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return null;
                }

                return DataSetUtils.GetStringValue(this._expressionRow, this._variableDs.VariableExpression.ExpressionColumn);
            }
            set
            {
                this.CreateExpressionRowIfDoesNotExist();
                DataSetUtils.SetStringValue(this._expressionRow, this._variableDs.VariableExpression.ExpressionColumn, value, this._variableDs.VariableExpression.LastUpdateUserIdColumn, this._userId);
            }
        }

        public string UserDefinedFunctions
        {
            get
            {
                if (this._expressionRow == null || this._expressionRow.RowState == DataRowState.Deleted)
                {
                    return null;
                }

                return DataSetUtils.GetStringValue(this._expressionRow, this._variableDs.VariableExpression.UserDefinedFunctionsColumn);
            }
            set
            {
                this.CreateExpressionRowIfDoesNotExist();
                DataSetUtils.SetStringValue(this._expressionRow, this._variableDs.VariableExpression.UserDefinedFunctionsColumn, value, this._variableDs.VariableExpression.LastUpdateUserIdColumn, this._userId);
            }
        }

        public VariableExpression GetVariableExpression()
        {
            return this.VariableExpression;
        }

        public VariableExpression VariableExpression
        {
            get
            {
                // Built lazily from the row's Expression and UserDefinedFunctions, this variable's
                // export name and the current alias provider, then cached. The cache is replaced
                // only through the setter below.
                if (this._variableExpression == null && this.Expression != null)
                {
                    this._variableExpression = new VariableExpression(this.VariableAliasProvider, this.DataExportName, this.Expression, this.UserDefinedFunctions);
                }

                return this._variableExpression;
            }
            set
            {
                //When value is null or has no expression
                if (String.IsNullOrEmpty(value?.Expression))
                {
                    this.RemoveExpressionRowIfOneExists();

                    this._variableExpression               = null;
                    this._consolidatedVariableExpression   = null;

                    return;
                }

                // An equal expression changes nothing, so the row keeps its state. A different one
                // is stored and both caches are reset.
                if (!value.Equals(this.VariableExpression))
                {
                    this._variableExpression               = value;
                    this._consolidatedVariableExpression   = null;

                    this.Expression                        = value.Expression;
                    this.UserDefinedFunctions              = value.UserDefinedFunctions;

                    // Derived columns are nulled so they must be rebuilt by
                    // ResetExpressionAliasTable and ResetExecutableExpressionAndUdf. The null
                    // executable text also makes HasVariableExpressionChanged report true.
                    this.ConsolidatedExpression            = null;
                    this.ConsolidatedUserDefinedFunctions  = null;

                    this.ExecutableExpression              = null;
                    this.ExecutableUserDefinedFunctions    = null;

                    // Expressions in the group that reference this variable are reset, and the
                    // group's used-by flags are recomputed against the new text.
                    this._parentVariableGroup?.ResetExpressionsThatUseThisVariable(this);
                    this._parentVariableGroup?.SetUsedByExpressionInThisVariableGroup();
                }
            }
        }

        public VariableAliasProvider VariableAliasProvider
        {
            // Lookup order: an explicitly assigned provider first, then the parent group's, and
            // null when neither exists.
            get
            {
                if (this._variableAliasProvider != null)
                {
                    return this._variableAliasProvider;
                }

                if (this._parentVariableGroup != null)
                {
                    return this._parentVariableGroup.VariableAliasProvider;
                }

                return null;
            }
            set => this._variableAliasProvider = value;
        }

        #endregion // Properties

        #region Public methods

        /// <summary>
        /// Expects the variable row, and optionally its expression row, to be in variableDs already
        /// under variableIdentity. Matching pick-list and missing-value rows are wrapped into the
        /// sorted maps.
        /// </summary>
        public static Variable CreateWithDbData(int userId, VariableGroup parentVariableGroup, int variableIdentity, VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            Variable v = new Variable(variableDs, pickListTable, missingValueTable);
            v.InitForDbData(userId, parentVariableGroup, variableIdentity);
            return v;
        }

        /// <summary>
        /// Adds a new defaulted variable row. No expression row is created, and the pick-list and
        /// missing-value maps start empty.
        /// </summary>
        public static Variable CreateNew(int userId, VariableGroup parentVariableGroup, VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            Variable v = new Variable(variableDs, pickListTable, missingValueTable);
            v.InitNew(userId, parentVariableGroup);
            return v;
        }

        #endregion // Pubilc methods

        #region Private methods

        /// <summary>
        /// One alias row records that this variable's expression refers to aliasVariable under the
        /// given alias. It is flagged external when the referenced variable belongs to a different
        /// variable group.
        /// </summary>
        private void AddNewVariableExpressionAliasRow(Variable aliasVariable, string alias, bool isIntermediateVariable)
        {
            bool isExternal = this.VariableGroupIdentity != aliasVariable.VariableGroupIdentity;

            VariableDataSet.VariableExpressionAliasRow expressionAliasRow = this._variableDs.VariableExpressionAlias.NewVariableExpressionAliasRow();
            expressionAliasRow.VariableIdentity        = (int) this.VariableIdentity;
            // System variables are recorded in SystemVariableId and ordinary ones in VariableId,
            // so each row fills exactly one of the two columns.
            if (aliasVariable.IsSystemVariable)
            {
                expressionAliasRow.SystemVariableId    = aliasVariable.VariableId;
            }
            else
            {
                expressionAliasRow.VariableId          = aliasVariable.VariableId;
            }

            // The group identity comes from the parent group, so this needs a parent.
            expressionAliasRow.VariableGroupIdentity   = (int) this._parentVariableGroup.VariableGroupIdentity;
            expressionAliasRow.IsExternalToVariableGroup = isExternal;
            expressionAliasRow.IsIntermediateVariable  = isIntermediateVariable;
            expressionAliasRow.VariableAlias           = alias;

            this._variableDs.VariableExpressionAlias.AddVariableExpressionAliasRow(expressionAliasRow);
        }

        /// <summary>
        /// DataTable.Select with a filter string returns only current rows. Rows already marked
        /// deleted are skipped, so calling this twice is harmless.
        /// </summary>
        private void DeleteAllVariableExpressionAliasRows(int variableIdentity)
        {
            string whereClause = "VariableIdentity=" + variableIdentity;
            foreach (VariableDataSet.VariableExpressionAliasRow row in (VariableDataSet.VariableExpressionAliasRow[]) this._variableDs.VariableExpressionAlias.Select(whereClause))
            {
                row.Delete();
            }
        }

        /// <summary>
        /// _userId is set before the maps are loaded, because each pick-list and missing-value
        /// wrapper is built with it.
        /// </summary>
        private void InitForDbData(int userId, VariableGroup parentVariableGroup, int variableIdentity)
        {
            this._userId               = userId;
            this._parentVariableGroup  = parentVariableGroup;

            this._thisRow = FindCurrentRow(variableIdentity, this._variableDs);
            // Null when the variable has no stored expression.
            this._expressionRow = FindExpressionRow(variableIdentity, this._variableDs);

            this.LoadPickListAndMissingValuesDictionary(variableIdentity);
        }

        private void InitNew(int userId, VariableGroup parentVariableGroup)
        {
            this._userId               = userId;
            this._parentVariableGroup  = parentVariableGroup;

            // VariableIdentity is read straight after NewVariableRow, so the column has to supply
            // its own value. OriginalVariableIdentity and VariableId copy it, and Revision starts
            // at 1.
            VariableDataSet.VariableRow row         = this._variableDs.Variable.NewVariableRow();
            row.OriginalVariableIdentity               = row.VariableIdentity;
            row.VariableId                             = row.VariableIdentity;
            row.Revision                               = 1;

            if (parentVariableGroup != null)
            {
                row.VariableGroupIdentity              = (int) parentVariableGroup.VariableGroupIdentity;
                row.VariableGroupId                    = parentVariableGroup.VariableGroupId;
            }

            // New-variable defaults: Numeric type, not required, active and exportable.
            // AllowDoubleDataEntry is inherited from the parent group, or false without one.
            row.VariableTypeId                         = VariableType.Numeric.Id;
            row.RequiredTypeId                         = (int)RequiredType.No;
            row.AllowDoubleDataEntry                   = parentVariableGroup == null ? false : parentVariableGroup.AllowDoubleDataEntry;
            row.IsActive                               = true;
            row.IsExportable                           = true;

            this._variableDs.Variable.AddVariableRow(row);
            this._thisRow = row;
        }

        /// <summary>
        /// Public so callers can fill the maps for a given identity. Each map is sorted once after
        /// all its entries are added, rather than after every Add.
        /// </summary>
        public void LoadPickListAndMissingValuesDictionary(int variableIdentity)
        {
            string whereClause = "VariableIdentity=" + variableIdentity;
            // Both tables are filtered by the same VariableIdentity expression. DataTable.Select
            // excludes rows that are already marked deleted.
            VariablePickListElementDataSet.VariablePickListElementRow[] pickListRows = (VariablePickListElementDataSet.VariablePickListElementRow[]) this._pickListTable.Select(whereClause);
            VariableMissingValueDataSet.VariableMissingValueRow[] missingValueRows   = (VariableMissingValueDataSet.VariableMissingValueRow[]) this._missingValueTable.Select(whereClause);

            foreach (VariablePickListElementDataSet.VariablePickListElementRow pickListRow in pickListRows)
            {
                VariablePickListElement element = new VariablePickListElement(_userId, pickListRow.VariablePickListElementIdentity, this._pickListTable);
                this._pickListMap.Add(new Identity(pickListRow.VariablePickListElementIdentity), element);
            }
            this._pickListMap.SortValues();

            foreach (VariableMissingValueDataSet.VariableMissingValueRow missingRow in missingValueRows)
            {
                VariableMissingValue element = new VariableMissingValue(_userId, missingRow.VariableMissingValueId, this._missingValueTable);
                // Missing values are keyed by their integer MissingValueId, while pick-list
                // elements use an Identity built from the element identity.
                this._missingValueMap.Add(missingRow.VariableMissingValueId, element);
            }
            this._missingValueMap.SortValues();
        }

        /// <summary>
        /// Internal method to delete this object.  Can only be called from VariableGroup
        /// </summary>
        /// <param name="isParentDeleted">True if the method is called when Variable Group parent is deleted.</param>
        internal void Delete(bool isParentDeleted)
        {
            // Identity and type are read before the row is deleted, because a Deleted row's
            // current values can no longer be read.
            int variableIdentity = (int) this.VariableIdentity;
            VariableType varType = this.VariableType;

            if (this._thisRow != null && this._thisRow.RowState != DataRowState.Detached)
            {
                // Deleting a row that was only Added detaches it at once, so the state check below
                // is then false and AcceptChanges is skipped.
                this._thisRow.Delete();

                //Special case when parent was deleted: remove children and don't mark them as deleted
                //because we need to remove them from the dataset completely without calling Update method
                if (isParentDeleted && this._thisRow.RowState == DataRowState.Deleted)
                {
                    // Accepting a Deleted row removes it from the table entirely, so no delete is
                    // sent to the database for a child of a deleted group.
                    this._thisRow.AcceptChanges();
                }
            }

            if (this._expressionRow != null && this._expressionRow.RowState != DataRowState.Detached)
            {
                // Unlike the variable row, the expression row is always accepted after deletion,
                // whatever isParentDeleted says, so it leaves the table without a pending delete.
                this._expressionRow.Delete();

                if (this._expressionRow.RowState == DataRowState.Deleted)
                {
                    this._expressionRow.AcceptChanges();
                }
            }

            // Cleared so later calls see no expression row at all.
            this._expressionRow = null;

            // Alias rows are only marked deleted here and stay pending until the DataSet is saved.
            this.DeleteAllVariableExpressionAliasRows(variableIdentity);

            // Children are deleted with the flag true, the same value used when the whole variable
            // goes, as opposed to the false used for individual removals.
            foreach (VariablePickListElement pickList in this._pickListMap.Values)
            {
                pickList.Delete(true);
            }
            foreach (VariableMissingValue missingValue in this._missingValueMap.Values)
            {
                missingValue.Delete(true);
            }

            // Only a calculation variable can contribute "used by expression" links, so only its
            // removal makes the group recompute them. The type captured before the row was deleted
            // is used here.
            if (varType == VariableType.NumericCalculation)
            {
                this._parentVariableGroup?.SetUsedByExpressionInThisVariableGroup();
            }
        }

        private static VariableDataSet.VariableRow FindCurrentRow(int variableIdentity, VariableDataSet variableDs)
        {
            return variableDs.Variable.FindByVariableIdentity(variableIdentity);
        }

        private static VariableDataSet.VariableExpressionRow FindExpressionRow(int variableIdentity, VariableDataSet variableDs)
        {
            return variableDs.VariableExpression.FindByVariableIdentity(variableIdentity);
        }

        /// <summary>
        /// Scans the whole pick-list table instead of the map, skipping deleted rows and other
        /// variables' rows. Starting from -1 means an empty list yields -1, so the first automatic
        /// value is 0. Example: values 1, 2 and 5 give 5, and the next element gets 6.
        /// </summary>
        private double FindHighestPickListValue()
        {
            int variableIdentity = (int) this.VariableIdentity;
            double max           = -1.0;
            foreach (VariablePickListElementDataSet.VariablePickListElementRow row in this._pickListTable)
            {
                if (row.RowState != DataRowState.Deleted && row.VariableIdentity == variableIdentity && row.VariablePickListElementValue > max)
                {
                    max = row.VariablePickListElementValue;
                }
            }

            return max;
        }

        /// <summary>
        /// Pick lists survive only for categorical types, and missing values only for Numeric.
        /// Every removed element is deleted with false and then dropped from its map.
        /// </summary>
        internal void RemoveUnnecessaryPickListsAndMissingValues()
        {
            VariableType varType = this.VariableType;

            if (!varType.IsCategorical())
            {
                foreach (KeyValuePair<Identity, VariablePickListElement> kvp in this._pickListMap)
                {
                    kvp.Value.Delete(false);
                }
                this._pickListMap.Clear();
            }

            if (varType != VariableType.Numeric)
            {
                foreach (KeyValuePair<int, VariableMissingValue> kvp in this._missingValueMap)
                {
                    kvp.Value.Delete(false);
                }
                this._missingValueMap.Clear();
            }
        }
        
        internal void CleanVariableAttributes()
        {
            // Children are pruned for every row state. The attribute rules below run only for
            // Added or Modified rows, so an untouched variable is left exactly as loaded.
            this.RemoveUnnecessaryPickListsAndMissingValues();

            if (this._thisRow.RowState != DataRowState.Added && this._thisRow.RowState != DataRowState.Modified)
            {
                return;
            }

            // A calculation variable is never required. Every other type loses its expression
            // through the VariableExpression setter, which removes the expression row.
            if (this.VariableType == VariableType.NumericCalculation)
            {
                this.RequiredType = RequiredType.No;
            }
            else
            {
                this.VariableExpression = null;
            }

            if (this.VariableType == VariableType.Checkbox)
            {
                this.RequiredType = RequiredType.No;
            }

            // Each capability check below clears the attribute that the type cannot use, so stale
            // values from an earlier type do not persist after a type change.
            if (!this.VariableType.CanBeDoubleDataEntered())
            {
                this.AllowDoubleDataEntry = false;
            }

            if (!this.VariableType.CanHaveFieldSizeValue())
            {
                this.FieldSize = null;
            }

            if (!this.VariableType.CanHaveNumberOfTextLines())
            {
                this.NumberOfTextLines = null;
                this.Multiline = false;
            }

            if (!this.VariableType.CanHaveMinAndMaxValue())
            {
                this.MinValue = null;
                this.MaxValue = null;
            }

            if (!this.VariableType.CanHaveDefaultValue())
            {
                this.DefaultValue = null;
            }
            else
            {
                // A default value on a non-checkbox type forces the strictest required level.
                // Example: a text variable with default "abc" becomes YesValueCanNotBeNull, unless
                // the Heading rule below sets it back to No.
                if (this.VariableType != VariableType.Checkbox && !String.IsNullOrEmpty(this.DefaultValue))
                {
                    this.RequiredType = RequiredType.YesValueCanNotBeNull;
                }
            }

            if (this.VariableType.IsDocumentOrSignature())
            {
                this.SubjectSearchParameter = false; 
            }

            // An input mask is kept only for Date, Numeric, and text or memo types.
            if (this.VariableType != VariableType.Date && this.VariableType != VariableType.Numeric  && !this.VariableType.IsTextOrMemo())
            {
                this.InputMask = null;
            }

            if (this.LayoutTemplateType != LayoutTemplateType.UserDefined)
            {
                this.LayoutTemplate = null;
            }

            // Runs last, so a heading is never exportable or required, whatever the earlier rules
            // set.
            if (this.LayoutTemplateType == LayoutTemplateType.Heading)
            {
                this.IsExportable = false;
                this.RequiredType = RequiredType.No;
            }
        }

        internal void ResetExecutableExpressionAndUdf()
        {
            // Does nothing without an expression or when nothing relevant changed. Otherwise the
            // consolidated expression regenerates its executable form, which is then written back
            // to the expression row.
            if (this.VariableExpression == null || !this.HasVariableExpressionChanged)
            {
                return;
            }

            this.ConsolidatedVariableExpression.ResetExecutableExpressionAndUserDefinedFunctions();

            this.ExecutableExpression           = this.ConsolidatedVariableExpression.ExecutableExpression;
            this.ExecutableUserDefinedFunctions = this.ConsolidatedVariableExpression.ExecutableUserDefinedFunctions;
        }

        internal void ResetExpressionAliasTable()
        {
            // Skipped when HasVariableExpressionChanged is false, so unchanged variables keep
            // their existing alias rows.
            if (!this.HasVariableExpressionChanged)
            {
                return;
            }

            //Alias table will be recreated (this is easier than updating it).

            this.DeleteAllVariableExpressionAliasRows((int) this.VariableIdentity);

            //When variable expression is empty, don't do anything
            if (this.VariableExpression == null)
            {
                return;
            }

            //Also update consolidated expressions
            this.ConsolidatedExpression = this.ConsolidatedVariableExpression.Expression;
            this.ConsolidatedUserDefinedFunctions = this.ConsolidatedVariableExpression.UserDefinedFunctions;

            foreach (string alias in this.ConsolidatedVariableExpression.GetAliases())
            {
                // Each alias is resolved through the current alias provider. An alias that cannot
                // be resolved stops the rebuild with a CymeVikException carrying a
                // ValidationMessage naming this variable and the alias. Alias rows added for
                // earlier aliases, and the deletions above, stay in the DataSet.
                Variable aliasVariable = this.VariableAliasProvider.GetVariableFromAlias(alias);

                //Unknown alias
                if (aliasVariable == null)
                {
                    string details = "Variable Expression in variable '" + this.VariableName + "' has an unknown alias name: " + alias;
                    CymeVikError error = ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError(alias);

                    throw new CymeVikException(details, error, 
                        new ValidationMessage("VariableExpressionHasInvalidAlias", this.VariableName, alias));
                }

                this.AddNewVariableExpressionAliasRow(aliasVariable, alias, false);
            }
            // Calculation variables reached through the consolidated expression get extra rows
            // flagged as intermediate, keyed by their export name.
            foreach (Variable numericVariable in this.ConsolidatedVariableExpression.NumericCalculationVariables)
            {
                this.AddNewVariableExpressionAliasRow(numericVariable, numericVariable.DataExportName, true);
            }
        }

        #region Expression table

        private void CreateExpressionRowIfDoesNotExist()
        {
            if (this._expressionRow == null)
            {
                // A new expression row gets only the variable identity and the editing user. The
                // calling setter then writes its one column.
                VariableDataSet.VariableExpressionRow row = this._variableDs.VariableExpression.NewVariableExpressionRow();
                row.VariableIdentity = (int) this.VariableIdentity;
                row.LastUpdateUserId = this._userId;
                this._variableDs.VariableExpression.AddVariableExpressionRow(row);
                this._expressionRow = row;
            }
            else if (this._expressionRow.RowState == DataRowState.Deleted)
            {
                //We need to clean this record's values properly so we can record are the changes (field by field).
                //This is done because when we delete a row, all changes made field by field are lost.

                this._expressionRow.RejectChanges();

                // RejectChanges brings back the row's earlier values, so each column is nulled
                // explicitly; only the column the calling setter writes afterwards ends up
                // non-null.
                this._expressionRow.Expression                        = null;
                this._expressionRow.UserDefinedFunctions              = null;
                this._expressionRow.ConsolidatedExpression            = null;
                this._expressionRow.ConsolidatedUserDefinedFunctions  = null;
                this._expressionRow.ExecutableExpression              = null;
                this._expressionRow.ExecutableUserDefinedFunctions    = null;
            }
        }

        private void RemoveExpressionRowIfOneExists()
        {
            if (this._expressionRow?.RowState == DataRowState.Deleted)
            {
                return;
            }

            // A row that was only Added disappears from the table when deleted, so the reference
            // is dropped; CreateExpressionRowIfDoesNotExist will then build a new row if needed.
            if (this._expressionRow?.RowState == DataRowState.Added)
            {
                this._expressionRow.Delete();
                this._expressionRow = null;
                return;
            }

            //Delete removes row in memory but doesn't update database unless call Update method
            this._expressionRow?.Delete();
        }

        #endregion Expression table

        #endregion Private methods

        #region Class Metadata

        public ClassMetadata Metadata => ClassMetadata.Instance;

        /// <summary>
        /// Singleton holding one PropertyMetadata entry per persisted column, exposed on every
        /// Variable through Metadata.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
                // Instance field initialisers run before this body, so IndentLevel already exists
                // here. Its allowed range is set to 0 through 10.
                this.IndentLevel.MinValue = 0;
                this.IndentLevel.MaxValue = 10;
            }

            public static ClassMetadata Instance => _instance;

            public PropertyMetadata VariableIdentity                         = new PropertyMetadata("VariableIdentity", true, null, typeof(int), false);
            public PropertyMetadata VariableId                               = new PropertyMetadata("VariableId", true, null, typeof(int), false);
            public PropertyMetadata Revision                                 = new PropertyMetadata("Revision", true, null, typeof(int), false);
            public PropertyMetadata VariableTypeId                           = new PropertyMetadata("VariableTypeId", true, null, typeof(int), false);
            public PropertyMetadata VariableGroupIdentity                    = new PropertyMetadata("VariableGroupIdentity", true, null, typeof(int), false);
            public PropertyMetadata DisplayOrder                             = new PropertyMetadata("DisplayOrder", true, null, typeof(int), false);
            public PropertyMetadata VariableName                             = new PropertyMetadata("VariableName", true, 80, typeof(string), false);
            /// <summary>
            /// Shared from EntityConstants instead of being declared inline like the other entries.
            /// </summary>
            public PropertyMetadata DataExportName                           = EntityConstants.DataExportName;
            public PropertyMetadata DataEntryPrompt                          = new PropertyMetadata("DataEntryPrompt", false, 0, typeof(string), false);
            public PropertyMetadata AnswerControlSuffix                      = new PropertyMetadata("AnswerControlSuffix", false, 0, typeof(string), false);
            public PropertyMetadata Description                              = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata LayoutTemplateTypeId                     = new PropertyMetadata("LayoutTemplateTypeId", false, null, typeof(int), false);
            public PropertyMetadata LayoutTemplate                           = new PropertyMetadata("LayoutTemplate", false, 0, typeof(string), false);
            public PropertyMetadata ScaleOfMeasurementId                     = new PropertyMetadata("ScaleOfMeasurementId", false, null, typeof(int), false);
            public PropertyMetadata FieldSize                                = new PropertyMetadata("FieldSize", false, null, typeof(int), false);
            public PropertyMetadata DecimalPoints                            = new PropertyMetadata("DecimalPoints", false, null, typeof(short), false);
            public PropertyMetadata MinValue                                 = new PropertyMetadata("MinValue", false, 20, typeof(string), false);
            public PropertyMetadata MaxValue                                 = new PropertyMetadata("MaxValue", false, 20, typeof(string), false);
            public PropertyMetadata DefaultValue                             = new PropertyMetadata("DefaultValue", false, 256, typeof(string), false);
            public PropertyMetadata Help                                     = new PropertyMetadata("Help", false, 0, typeof(string), false);
            public PropertyMetadata Hint                                     = new PropertyMetadata("Hint", false, 0, typeof(string), false);
            public PropertyMetadata Instructions                             = new PropertyMetadata("Instructions", false, 0, typeof(string), false);
            public PropertyMetadata InputMask                                = new PropertyMetadata("InputMask", false, 80, typeof(string));
            public PropertyMetadata PlaceholderText                          = new PropertyMetadata("PlaceholderText", false, 80, typeof(string));
            public PropertyMetadata IncludeMissingValuesForExpression        = new PropertyMetadata("IncludeMissingValuesForExpression", true, null, typeof(bool), false);
            public PropertyMetadata RequiredTypeId                           = new PropertyMetadata("RequiredTypeId", true, null, typeof(int), false);
            public PropertyMetadata IsActive                                 = new PropertyMetadata("IsActive", true, null, typeof(bool), false);
            public PropertyMetadata IsExportable                             = new PropertyMetadata("IsExportable", true, null, typeof(bool), false);
            public PropertyMetadata AllowDoubleDataEntry                     = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool), false);
            public PropertyMetadata IncludeInMatrix                          = new PropertyMetadata("IncludeInMatrix", true, null, typeof(bool));
            public PropertyMetadata MatrixFormat                             = new PropertyMetadata("MatrixFormat", true, null, typeof(bool));
            public PropertyMetadata PageBreakBefore                          = new PropertyMetadata("PageBreakBefore", true, null, typeof(bool));
            public PropertyMetadata PageBreakAfter                           = new PropertyMetadata("PageBreakAfter", true, null, typeof(bool));
            public PropertyMetadata SubjectSearchParameter                   = new PropertyMetadata("SubjectSearchParameter", true, null, typeof(bool), false);
            public PropertyMetadata OwnedBy                                  = new PropertyMetadata("OwnedBy", false, 20, typeof(string), false);
            public PropertyMetadata PublicId                                 = new PropertyMetadata("PublicId", false, null, typeof(long), false);
            public PropertyMetadata Version                                  = new PropertyMetadata("Version", false, null, typeof(double), false);
            public PropertyMetadata LastUpdateUserId                         = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate                           = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
            public PropertyMetadata NumberOfTextLines                        = new PropertyMetadata("NumberOfTextLines", false, null, typeof(bool), false);
            public PropertyMetadata NotNumbered                              = new PropertyMetadata("NotNumbered", false, null, typeof(bool), false);
            public PropertyMetadata CssClass                                 = new PropertyMetadata("CssClass", false, 256, typeof(string), false);
            public PropertyMetadata SmallCssClass                            = new PropertyMetadata("SmallCssClass", false, 256, typeof(string), false);
            public PropertyMetadata MediumCssClass                           = new PropertyMetadata("MediumCssClass", false, 256, typeof(string), false);
            public PropertyMetadata LargeCssClass                            = new PropertyMetadata("LargeCssClass", false, 256, typeof(string), false);
            public PropertyMetadata ExtraLargeCssClass                       = new PropertyMetadata("ExtraLargeCssClass", false, 256, typeof(string), false);
            public PropertyMetadata IndentLevel                              = new PropertyMetadata("IndentLevel", false, null, typeof(int), false);
            public PropertyMetadata LeftColumnWidth                          = new PropertyMetadata("LeftColumnWidth", false, null, typeof(int), false);
            public PropertyMetadata RightColumnWidth                         = new PropertyMetadata("RightColumnWidth", false, null, typeof(int), false);
            public PropertyMetadata AnswerWidth                              = new PropertyMetadata("AnswerWidth", false, null, typeof(int), false);
            public PropertyMetadata PromptWidth                              = new PropertyMetadata("PromptWidth", false, null, typeof(int), false);
            public PropertyMetadata VariableExpressionExpression             = new PropertyMetadata("Expression", true, 500, typeof(string), false);
            public PropertyMetadata VariableExpressionUserDefinedFunctions   = new PropertyMetadata("UserDefinedFunction", false, null, typeof(string), false);

            /// <summary>
            /// Only this static field has an initialiser, so the single instance is built with all
            /// of its fields and the IndentLevel range set.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        #endregion Class Metadata

        #region Interfaces

        /// <summary>
        /// EntityId, Name and Code map the generic entity interfaces onto this variable's own
        /// columns.
        /// </summary>
        public int EntityId => this.VariableId;

        public string Name => this.VariableName;

        public string Code
        {
            get => this.DataExportName;
            // Assigning Code runs the DataExportName setter, so the parent-group rename
            // notifications fire here too.
            set => this.DataExportName = value;
        }

        /// <summary>
        /// Renders as "(VariableId:VariableIdentity) - VariableName (DataExportName)".
        /// </summary>
        public override string ToString() => $"({this.VariableId}:{this.VariableIdentity}) - {this.VariableName} ({this.DataExportName})";

        public int CompareTo(Variable y)
        {
            return EntityUtils.CompareOrderedEntities(this, y);
        }

        public int CompareTo(object obj)
        {
            // A non-null argument of another type makes the cast throw InvalidCastException. A
            // null argument is passed on to the typed overload as null.
            return this.CompareTo((Variable) obj);
        }

        #endregion Interfaces

        #region Pick List and Missing Values

        /// <summary>
        /// Pick-list elements keyed by element identity and missing values keyed by MissingValueId.
        /// Their List exposes the values in the order set by SortValues.
        /// </summary>
        private readonly SortedByValueDictionary<Identity, VariablePickListElement> _pickListMap = new SortedByValueDictionary<Identity, VariablePickListElement>();
        private readonly SortedByValueDictionary<int, VariableMissingValue> _missingValueMap      = new SortedByValueDictionary<int, VariableMissingValue>();


        public IPickListElement CreateNewPickListElement(double? picklistValue, string displayName)
        {
            // With no explicit value, the new element gets one more than the highest value
            // currently in the table for this variable.
            if (picklistValue == null)
            {
                picklistValue = this.FindHighestPickListValue() + 1;
            }

            VariablePickListElement element = new VariablePickListElement(this._userId, (int) this.VariableIdentity, picklistValue.Value, displayName, this._pickListTable);
            Identity key                    = element.PickListElementIdentity;
            this._pickListMap.Add(key, element);
            return element;
        }

        public IPickListElement CreateNewPickListElement(double? picklistValue, string displayName, string dataEntryOverride)
        {
            // The element is created and added to the map first, then its DataEntryOverride is
            // set.
            var pickListElement = this.CreateNewPickListElement(picklistValue, displayName);
            pickListElement.DataEntryOverride = dataEntryOverride;
            return pickListElement;
        }

        public VariableMissingValue CreateNewMissingValue(double missingValueBegin, double missingValueEnd, string displayName)
        {
            // The key comes from the new element's MissingValueId, which the element itself
            // provides.
            VariableMissingValue element = new VariableMissingValue(this._userId, (int) this.VariableIdentity, missingValueBegin, missingValueEnd, displayName, this._missingValueTable);
            int key                      = element.MissingValueId;
            this._missingValueMap.Add(key, element);
            return element;
        }

        public void DeleteMissingValue(int missingValueId)
        {
            // The wrapper is looked up before the map entries are removed, so it can still be
            // deleted afterwards with the false flag.
            VariableMissingValue val = this.FindMissingValue(missingValueId);
            this._missingValueMap.Remove(missingValueId, mv => mv.MissingValueId == missingValueId);
            this._missingValueMap.Remove(missingValueId);
            val.Delete(false);
        }

        public void DeletePickListElement(Identity pickListElementIdentity)
        {
            VariablePickListElement val = (VariablePickListElement) this.FindPickListElement(pickListElementIdentity);
            // Removed by key plus a predicate on the element's identity, then deleted with false,
            // as in RemoveUnnecessaryPickListsAndMissingValues.
            this._pickListMap.Remove(pickListElementIdentity, pl => pl.PickListElementIdentity == pickListElementIdentity);
            val.Delete(false);
        }

        public IPickListElement FindPickListElement(Identity pickListElementIdentity)
        {
            // Returns null instead of throwing when the identity is unknown.
            return this._pickListMap.TryGetValue(pickListElementIdentity, out VariablePickListElement entity) ? entity : null;
        }

        public VariableMissingValue FindMissingValue(int missingValueId)
        {
            return this._missingValueMap.TryGetValue(missingValueId, out VariableMissingValue entity) ? entity : null;
        }

        /// <summary>
        /// Clears the consolidated cache and the four derived columns. Each setter calls
        /// CreateExpressionRowIfDoesNotExist, so on a variable without an expression row this adds
        /// one whose columns are all null.
        /// </summary>
        public void NullOutConsolidatedAndExecutableExpressions()
        {
            this._consolidatedVariableExpression  = null;
            this.ConsolidatedExpression           = null;
            this.ConsolidatedUserDefinedFunctions = null;
            this.ExecutableExpression             = null;
            this.ExecutableUserDefinedFunctions   = null;
        }

        public void ResetAllPickListsDisplayOrder()
        {
            // Re-sorts first, then numbers the elements 0, 1, 2 and so on in that order and clears
            // each DisplayOrderNew. Example: three elements get DisplayOrder 0, 1 and 2.
            this._pickListMap.SortValues();
            var elements = this._pickListMap.List;
            for (int i = 0; i < elements.Count; i++)
            {
                var element = elements[i];
                element.DisplayOrder = i;
                element.DisplayOrderNew = null;
            }
        }

        public VariablePickListElement TogglePickListsMissingValueFlag(Identity pickListElementIdentity)
        {
            var result = (VariablePickListElement)this.FindPickListElement(pickListElementIdentity);
            // Unlike FindPickListElement, an unknown identity is an error here.
            if (result == null)
            {
                throw new Exception("Could not find PickList with Identity: " + pickListElementIdentity);
            }

            var currentValue = result.IsMissingValue;
            result.IsMissingValue = !currentValue;
            return result;
        }

        #endregion Pick List and Missing Values


        #region Member Variables

        /// <summary>
        /// Cache for ConsolidatedVariableExpression. It is cleared whenever the expression is
        /// replaced or its derived data is nulled.
        /// </summary>
        private VariableExpression       _consolidatedVariableExpression;

        private int                                                               _userId;
        /// <summary>
        /// May be null. DataExportName and VariableExpression skip their notifications without it,
        /// but UsedInLayout and AddNewVariableExpressionAliasRow need it.
        /// </summary>
        private VariableGroup                                                     _parentVariableGroup;
        private VariableAliasProvider                                             _variableAliasProvider;

        /// <summary>
        /// The variable's own row, set by InitForDbData or InitNew. Almost every property reads or
        /// writes it.
        /// </summary>
        private VariableDataSet.VariableRow                                       _thisRow;
        /// <summary>
        /// Null while no expression exists. It may also hold a Deleted row that
        /// CreateExpressionRowIfDoesNotExist can revive.
        /// </summary>
        private VariableDataSet.VariableExpressionRow                             _expressionRow;

        private readonly VariableDataSet                                          _variableDs;
        private readonly VariablePickListElementDataSet.VariablePickListElementDataTable        _pickListTable;
        private readonly VariableMissingValueDataSet.VariableMissingValueDataTable              _missingValueTable;

        /// <summary>
        /// Cache built from the Expression and UserDefinedFunctions columns by the
        /// VariableExpression getter, or replaced by its setter.
        /// </summary>
        private VariableExpression _variableExpression;

        #endregion // Member Variables
        /// <summary>
        /// Direct cast of CategoryId, which is stored in the variable row like the other integer
        /// columns.
        /// </summary>
        public CymeVik.Common.Core.Enums.VariableGroupCategory Category => (CymeVik.Common.Core.Enums.VariableGroupCategory) this.CategoryId;

        public int CategoryId
        {
            get => DataSetUtils.GetIntValue(this._thisRow, this._variableDs.Variable.CategoryIdColumn);
            set => DataSetUtils.SetIntValue(this._thisRow, this._variableDs.Variable.CategoryIdColumn, value, this._variableDs.Variable.LastUpdateUserIdColumn, this._userId);
        }

        /// <summary>
        /// Decided only from VariableId via SystemVariableEnum. AddNewVariableExpressionAliasRow
        /// uses it to choose between SystemVariableId and VariableId.
        /// </summary>
        public bool IsSystemVariable => SystemVariableEnum.IsSystemVariable(this.VariableId);
    }
}
