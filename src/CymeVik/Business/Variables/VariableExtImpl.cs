using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Variables
{
	/// <summary>
	/// Implementation of the domain <see cref="IVariableExt" /> as a VariableExtImpl.
	/// </summary>
	public class VariableExtImpl : IVariableExt
	{
		/// <summary>
		/// Null until loaded or assigned. The first constructor never sets it, so the MissingValues
		/// getter creates an empty list on first read.
		/// </summary>
		private IList<IMissingValue> _missingValues;
		private IList<IPickListElement> _pickListElements;

		/// <summary>
		/// Initialize a new instance of the VariableExtImpl class.
		/// </summary>
		/// <param name="variableIdentity">A <see cref="Identity" /> instance for the variable.</param>
		/// <param name="variableId">The unique identifier for the variable.</param>
		/// <param name="variableGroupId">The unique identifier for the variable group associated with the variable.</param>
		/// <param name="category">A <see cref="VariableGroupCategory" /> category for the variable.</param>
		/// <param name="variableType">A <see cref="VariableType" /> instance for the variable.</param>
		/// <param name="requiredType">A <see cref="RequiredType" /> instance for the variable.</param>
		/// <param name="displayOrder">The display order for the variable.</param>
		/// <param name="variableName">The name of the variable.</param>
		/// <param name="description">The description of the variable</param>
		/// <param name="dataExportName">The name of the variable during data export.</param>
		/// <param name="dataEntryPrompt">The prompt for the answer control during data entry.</param>
		/// <param name="answerControl">The optional suffix to the answer control id.</param>
		/// <param name="help">The help text for the variable.</param>
		/// <param name="hint">The hint text for the variable.</param>
		/// <param name="instructions">The instructions for the variable.</param>
		/// <param name="inputMask">The input mask for the variable.</param>
		/// <param name="placeholderText">The placeholder text for the variable.</param>
		/// <param name="isActive">Indicator of whether the variable is active or not.</param>
		/// <param name="isExportable">Indicator of whether the variable is exportable or not.</param>
		/// <param name="allowDoubleDataEntry">Indicator of whether the variable allows double data entry or not.</param>
		/// <param name="includeMissingValuesForExpression">Indicator of whether to include missing values for expression.</param>
		/// <param name="includeInMatrix">True if the variable should be included within a matrix; otherwise false.</param>
		/// <param name="matrixFormat">True if the variable should be a matrix; otherwise false.</param>
		/// <param name="pageBreakBefore">Indicator to mark that a page break should be inserted before the variable.</param>
		/// <param name="pageBreakAfter">Indicator to mark that a page break should be inserted after the variable.</param>
		/// <param name="defaultValue">The default value of the variable.</param>
		/// <param name="fieldSize">The optional size of the variable.</param>
		/// <param name="minValue">The minimum value of the variable.</param>
		/// <param name="maxValue">The maximum value of the variable.</param>
		/// <param name="cssClass">The css class for the variable.</param>
		/// <param name="smallCssClass">The css class for a small implementation of the variable.</param>
		/// <param name="mediumCssClass">The css class for a medium implementation of the variable.</param>
		/// <param name="largeCssClass">The css class for a large implementation of the variable.</param>
		/// <param name="extraLargeCssClass">The css class for an extra large implementation of the variable.</param>
		public VariableExtImpl(
			Identity variableIdentity,
			int variableId,
			int variableGroupId,
			VariableGroupCategory category,
			VariableType variableType,
			RequiredType requiredType,
			int displayOrder,
			string variableName,
			string description,
			string dataExportName,
			string dataEntryPrompt,
			string answerControl,
			string help,
			string hint,
			string instructions,
			string inputMask,
			string placeholderText,
			bool isActive,
			bool isExportable,
			bool allowDoubleDataEntry,
			bool includeMissingValuesForExpression,
			bool includeInMatrix,
			bool matrixFormat,
			bool pageBreakBefore,
			bool pageBreakAfter,
			string defaultValue,
			int? fieldSize,
			string minValue,
			string maxValue,
			string cssClass,
			string smallCssClass,
			string mediumCssClass,
			string largeCssClass,
			string extraLargeCssClass)
		{
			// This constructor never sets AnswerWidth, IndentLevel, LeftColumnWidth,
			// RightColumnWidth, PromptWidth or NumberOfTextLines, which stay null. It also never
			// sets DisplayRequiredFieldIndicator, Multiline, NotNumbered, LayoutTemplate or
			// VariableExpression, which stay false or null. LayoutTemplateTypeId stays 0, so
			// LayoutTemplateType is the enum value for 0.
			VariableIdentity = variableIdentity;
			VariableId = variableId;
			VariableGroupId = variableGroupId;
			Category = category;
			CssClass = cssClass;
			SmallCssClass = smallCssClass;
			MediumCssClass = mediumCssClass;
			LargeCssClass = largeCssClass;
			ExtraLargeCssClass = extraLargeCssClass;
			VariableType = variableType;
			RequiredType = requiredType;
			DisplayOrder = displayOrder;
			VariableName = variableName;
			Description = description;
			DataExportName = dataExportName;
			DataEntryPrompt = dataEntryPrompt;
			// The answerControl argument is stored as the suffix to the answer control id.
			AnswerControlSuffix = answerControl;
			Help = help;
			Hint = hint;
			Instructions = instructions;
			InputMask = inputMask;
			PlaceholderText = placeholderText;
			IsActive = isActive;
			IsExportable = isExportable;
			AllowDoubleDataEntry = allowDoubleDataEntry;
			IncludeMissingValuesForExpression = includeMissingValuesForExpression;
			IncludeInMatrix = includeInMatrix;
			MatrixFormat = matrixFormat;
			PageBreakBefore = pageBreakBefore;
			PageBreakAfter = pageBreakAfter;
			DefaultValue = defaultValue;
			FieldSize = fieldSize;
			MinValue = minValue;
			MaxValue = maxValue;
		}

		/// <summary>
		/// Initialize a new instance of the VariableExtImpl class.
		/// </summary>
		/// <param name="variableRow">The <see cref="VariableDataEntryDataSet.VariableRow" /> instance assocated with the variable.</param>
		/// <param name="dataSet">The associated <see cref="VariableDataEntryDataSet" /> instance.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
			MessageId = "CymeVik.Common.Core.Enums.VariableType.GetByInt(System.Int32)",
			Justification = "CymeVik.Common.Core.Enums.VariableType is an enmumeration, the culture is not important.")]
		public VariableExtImpl(VariableDataEntryDataSet.VariableRow variableRow, VariableDataEntryDataSet dataSet)
		{
			// Resolved once and reused below for the VariableType property and for the pick-list
			// and missing-value lookups, so all three agree on the type.
			var variableType = VariableType.GetByInt(variableRow.VariableTypeId);

			// Always false when built from a row, whatever the data set holds. Only the first
			// constructor can make this true.
			AllowDoubleDataEntry = false;
			// Nullable text columns become "" so that callers never see null for them. Reading a
			// null column through the typed row property throws instead of returning null, which
			// is why each column is tested first.
			AnswerControlSuffix = variableRow.IsAnswerControlSuffixNull() ? "" : variableRow.AnswerControlSuffix;
			// Nullable numeric columns keep null, so that "not set" stays distinct from 0.
			AnswerWidth = variableRow.IsAnswerWidthNull() ? (int?) null : variableRow.AnswerWidth;
			CssClass = variableRow.IsCssClassNull() ? "" : variableRow.CssClass;
			DataEntryPrompt = variableRow.IsDataEntryPromptNull() ? "" : variableRow.DataEntryPrompt;
			// Read without a null test, so the column must always hold a value. Code returns this
			// same value.
			DataExportName = variableRow.DataExportName;
			DefaultValue = variableRow.IsDefaultValueNull() ? "" : variableRow.DefaultValue;
			DisplayOrder = variableRow.DisplayOrder;
			DisplayRequiredFieldIndicator = variableRow.DisplayRequiredFieldIndicator;
			ExtraLargeCssClass = variableRow.IsExtraLargeCssClassNull() ? "" : variableRow.ExtraLargeCssClass;
			FieldSize = variableRow.IsFieldSizeNull() ? (int?) null : variableRow.FieldSize;
			Help = variableRow.IsHelpNull() ? "" : variableRow.Help;
			Hint = variableRow.IsHintNull() ? "" : variableRow.Hint;
			IncludeInMatrix = variableRow.IncludeInMatrix;
			IncludeMissingValuesForExpression = variableRow.IncludeMissingValuesForExpression;
			Instructions = variableRow.IsInstructionsNull() ? "" : variableRow.Instructions;
			InputMask = variableRow.IsInputMaskNull() ? "" : variableRow.InputMask;
			IndentLevel = variableRow.IsIndentLevelNull() ? (int?) null : variableRow.IndentLevel;
			// A null IsActive column counts as active, so a row that never set the flag still
			// shows up as an active field.
			IsActive = variableRow.IsIsActiveNull() || (variableRow.IsActive);
			LargeCssClass = variableRow.IsLargeCssClassNull() ? "" : variableRow.LargeCssClass;
			LayoutTemplate = variableRow.IsLayoutTemplateNull() ? "" : variableRow.LayoutTemplate;
			// Read without a null test, unlike the other layout columns.
			LayoutTemplateTypeId = variableRow.LayoutTemplateTypeId;
			LeftColumnWidth = variableRow.IsLeftColumnWidthNull() ? (int?) null : variableRow.LeftColumnWidth;
			MatrixFormat = variableRow.MatrixFormat;
			MaxValue = variableRow.IsMaxValueNull() ? "" : variableRow.MaxValue;
			MediumCssClass = variableRow.IsMediumCssClassNull() ? "" : variableRow.MediumCssClass;
			MinValue = variableRow.IsMinValueNull() ? "" : variableRow.MinValue;
			Multiline = variableRow.Multiline;
			NotNumbered = variableRow.NotNumbered;
			NumberOfTextLines = variableRow.IsNumberOfTextLinesNull() ? (int?) null : variableRow.NumberOfTextLines;
			PageBreakAfter = variableRow.PageBreakAfter;
			PageBreakBefore = variableRow.PageBreakBefore;
			PlaceholderText = variableRow.IsPlaceholderTextNull() ? "" : variableRow.PlaceholderText;
			PromptWidth = variableRow.IsPromptWidthNull() ? (int?) null : variableRow.PromptWidth;
			// The stored id is cast directly, so the RequiredType numeric values must match the
			// ids kept in the data set.
			RequiredType = (RequiredType) variableRow.RequiredTypeId;
			RightColumnWidth = variableRow.IsRightColumnWidthNull() ? (int?) null : variableRow.RightColumnWidth;
			SmallCssClass = variableRow.IsSmallCssClassNull() ? "" : variableRow.SmallCssClass;
			VariableGroupId = variableRow.VariableGroupId;
			VariableId = variableRow.VariableId;
			// Description, Category and IsExportable are never read from the row. They keep their
			// defaults of null, the default category and false.
			VariableIdentity = (Identity)variableRow.VariableIdentity;
			VariableName = variableRow.VariableName;
			VariableType = variableType;

			// Only numeric calculation variables get an expression. For every other type
			// VariableExpression stays null, so callers must check the type or test for null
			// before using it.
			if (variableRow.VariableTypeId == VariableType.NumericCalculation.Id)
			{
				// The dependent variables are looked up from the same data set, so it must already
				// hold every variable the expression refers to.
				IDictionary<string, IVariable> pickListVariableIdToVariableDictionary = VariableDataEntryDataSetUtils.GetVariableExpressionDependentVariables(variableRow.VariableId, dataSet);
				// Null Expression or UserDefinedFunctions columns are passed on as empty strings,
				// never as null.
				VariableExpression = VariableExpression.CreateFromExecutableExpression(pickListVariableIdToVariableDictionary, variableRow.IsExpressionNull() ? "" : variableRow.Expression, variableRow.IsUserDefinedFunctionsNull() ? "" : variableRow.UserDefinedFunctions, false);
			}

			// Written straight to the backing fields. If these lookups return null, the property
			// getters still hand out an empty list.
			_pickListElements = VariableDataEntryDataSetUtils.GetPickListElementList(variableType, dataSet, variableRow.VariableId);
			_missingValues = VariableDataEntryDataSetUtils.GetMissingValueList(variableType, dataSet, variableRow.VariableId);
		}

		/// <summary>
		/// Indicator of whether the variable should allow double data entry.
		/// </summary>
		public bool AllowDoubleDataEntry { get; }

		/// <summary>
		/// Internal method to set VariableExt::AnswerWidth.
		/// </summary>
		public int? AnswerWidth { get; }
		

		/// <summary>
		/// Internal method to set the VariableExt::AnswerControlSuffix.
		/// </summary>
		public string AnswerControlSuffix { get; }

		/// <summary>
		/// Variable Group Category .
		/// </summary>
		public VariableGroupCategory Category { get; }

		/// <summary>
		/// The identifier to associate an entity to an outside system.
		/// </summary>
		public string Code => DataExportName;
		

		/// <summary>
		/// Internal method to set the VariableExt::CssClass.
		/// </summary>
		public string CssClass { get; }

		/// <summary>
		/// Internal method to set the VariableExt::DataEntryPrompt.
		/// </summary>
		public string DataEntryPrompt { get; }

		/// <summary>
		/// Internal method to set the VariableExt::DataExportName.
		/// </summary>
		public string DataExportName { get; }

		/// <summary>
		/// Internal method to set the VariableExt::DefaultValue.
		/// </summary>
		public string DefaultValue { get; }

		/// <summary>
		/// A description for the variable.
		/// </summary>
		public string Description { get; }
		
		/// <summary>
		/// Internal method to set the VariableExt::DisplayOrder.
		/// </summary>
		public int DisplayOrder { get; }

		/// <summary>
		/// Indicator which defines if a required field indicator will be displayed.
		/// </summary>
		public bool DisplayRequiredFieldIndicator { get; }
		
		/// <summary>
		/// The unique identifier for the variable.
		/// </summary>
		public int EntityId => VariableId;

		/// <summary>
		/// Internal method to set the VariableExt::ExtraLargeCssClass.
		/// </summary>
		public string ExtraLargeCssClass { get; }

		/// <summary>
		/// Internal method to set the VariableExt::FieldSize.
		/// </summary>
		public int? FieldSize { get; }

		/// <summary>
		/// Internal method to set the VariableExt::Help.
		/// </summary>
		public string Help { get; set; }

		/// <summary>
		/// Internal method to set the VariableExt::Hint.
		/// </summary>
		public string Hint { get; set; }

		/// <summary>
		/// Indicator of whether the variable is included within a matrix.
		/// </summary>
		public bool IncludeInMatrix { get; }
		
		/// <summary>
		/// Indicator of whether to include missing values for expression.
		/// </summary>
		public bool IncludeMissingValuesForExpression { get; }
		
		/// <summary>
		/// Internal method to set VariableExt::IndentLevel.
		/// </summary>
		public int? IndentLevel { get; }

		/// <summary>
		/// Internal method to set the VariableExt::InputMask.
		/// </summary>
		public string InputMask { get; set; }

		/// <summary>
		/// Internal method to set the VariableExt::Instructions.
		/// </summary>
		public string Instructions { get; set; }

		/// <summary>
		/// Internal method to set the VariableExt::IsActive.
		/// </summary>
		public bool IsActive { get; }

		/// <summary>
		/// Internal method to set the VariableExt::IsExportable.
		/// </summary>
		public bool IsExportable { get; }

		/// <summary>
		/// Indicates if this variable is a System Variable.
		/// </summary>
		public bool IsSystemVariable => SystemVariableEnum.IsSystemVariable(VariableId);

		/// <summary>
		/// Internal method to set the VariableExt::LargeCssClass.
		/// </summary>
		public string LargeCssClass { get; }

		/// <summary>
		/// Internal method to set the VariableExt::LayoutTemplate.
		/// </summary>
		public string LayoutTemplate { get; }

		/// <summary>
		/// Internal method to set the VariableExt::LayoutTemplateTypeId.
		/// </summary>
		public int LayoutTemplateTypeId { get; }

		/// <summary>
		/// Internal method to the VariableExt::LayoutTemplateType.
		/// </summary>
		public LayoutTemplateType LayoutTemplateType => (LayoutTemplateType)LayoutTemplateTypeId;

		/// <summary>
		/// Internal method to set VariableExt::LeftColumnWidth.
		/// </summary>
		public int? LeftColumnWidth { get; }

		/// <summary>
		/// Internal method to set VariableExt::MatrixFormat.
		/// </summary>
		public bool MatrixFormat { get; }

		/// <summary>
		/// Internal method to set VariableExt::MaxValue.
		/// </summary>
		public string MaxValue { get; }

		/// <summary>
		/// Internal method to set the VariableExt::MediumCssClass.
		/// </summary>
		public string MediumCssClass { get; }

		/// <summary>
		/// Internal method to set the VariableExt::MinValue.
		/// </summary>
		public string MinValue { get; }

		/// <summary>
		/// Internal method to set the VariableExt::Multiline.
		/// </summary>
		public bool Multiline { get; }

		/// <summary>
		/// Internal method to set VariableExt::MissingValues.
		/// </summary>
		public IList<IMissingValue> MissingValues
		{
			// Never returns null. Assigning null is allowed, and the next read then stores a new
			// empty list, so a reference taken before that point no longer matches the property.
			get { return _missingValues ?? (_missingValues = new List<IMissingValue>()); }
			set { _missingValues = value; }
		}

		/// <summary>
		/// Internal method to set the VariableExt::VariableName.
		/// </summary>
		public string Name => VariableName;

		/// <summary>
		/// Internal method to set the VariableExt::NotNumbered.
		/// </summary>
		public bool NotNumbered { get; }

		/// <summary>
		/// Internal method to set the VariableExt::NumberOfTextLines.
		/// </summary>
		public int? NumberOfTextLines { get; }

		/// <summary>
		/// Internal method to set the PickListElements.
		/// </summary>
		public IList<IPickListElement> PickListElements
		{
			// Same lazy rule as MissingValues. A null assignment is replaced by a new empty list
			// on the next read.
			get { return _pickListElements ?? (_pickListElements = new List<IPickListElement>()); }
			set { _pickListElements = value; }
		}

		/// <summary>
		/// Internal method to set VariableExt::PageBreakAfter.
		/// </summary>
		public bool PageBreakAfter { get; }

		/// <summary>
		/// Internal method to set VariableExt::PageBreakBefore.
		/// </summary>
		public bool PageBreakBefore { get; }

		/// <summary>
		/// Internal method to set the VariableExt::PlaceholderText.
		/// </summary>
		public string PlaceholderText { get; set; }

		/// <summary>
		/// Internal method to set VariableExt::PromptWidth.
		/// </summary>
		public int? PromptWidth { get; }

		/// <summary>
		/// Internal method to set the VariableExt::RequiredType.
		/// </summary>
		public RequiredType RequiredType { get; }

		/// <summary>
		/// Internal method to set VariableExt::RightColumnWidth.
		/// </summary>
		public int? RightColumnWidth { get; }

		/// <summary>
		/// Internal method to set the VariableExt::SmallCssClass.
		/// </summary>
		public string SmallCssClass { get; }

		/// <summary>
		/// Internal method to set the VariableExt::VariableExpression.
		/// </summary>
		public VariableExpression VariableExpression { get; set; }

		/// <summary>
		/// Internal method to set the VariableExt::VariableGroupId.
		/// </summary>
		public int VariableGroupId { get; }

		/// <summary>
		/// Internal method to set the VariableExt::VariableId.
		/// </summary>
		public int VariableId { get; }

		/// <summary>
		/// Internal method to set the VariableExt::VariableIdentity.
		/// </summary>
		public Identity VariableIdentity { get; }

		/// <summary>
		/// Internal method to set the VariableExt::VariableName.
		/// </summary>
		public string VariableName { get; }

		/// <summary>
		/// Internal method to set the VariableExt::VariableType.
		/// </summary>
		public VariableType VariableType { get; }

		/// <summary>Returns a <see cref="string" /> that represents this instance.</summary>
		/// <returns>A <see cref="string" /> that represents this instance.</returns>
		public override string ToString()
		{
			// With VariableId 12, VariableName "Age" and DataExportName "AGE_YRS" this gives
			// "(12:<identity>) - Age (AGE_YRS)". Here <identity> is whatever VariableIdentity's
			// ToString returns.
			return $"({VariableId}:{VariableIdentity}) - {VariableName} ({DataExportName})";
		}
	}
}
