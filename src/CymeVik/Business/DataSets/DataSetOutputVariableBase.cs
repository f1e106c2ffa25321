/*
 * Holds the editing logic for a calculated data-set output variable: its list of input variables,
 * each with an alias such as V1, and validation of the script expression that uses those aliases.
 * The base class carries the output variable, the project ID and a flag that decides whether
 * interval IDs go into the OutputIntervalId or IntervalId field of each input variable.
 * CreateNewVariable and FindInputVariable must route the interval ID through that flag the same
 * way, so the duplicate check matches what was stored. Adding an interval input with no interval
 * ID switches interval application on, and DeleteAlias switches it back off once no such input is
 * left. ValidateExpression upper-cases aliases on both sides and then checks them in stages,
 * stopping at the first stage that reports errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Core;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.DataSets
{
	/// <summary>
	/// Wraps a DataSetOutputVariable together with the project ID and the interval mode that later
	/// lookups and additions depend on; the two constructors either adopt an existing output
	/// variable or build a new, empty one.
	/// </summary>
	public class DataSetOutputVariableBase
	{
		/// <summary>
		/// Copied onto medication input variables by CreateNewVariable.
		/// </summary>
		protected readonly int _projectId;
		
		/// <summary>
		/// True stores interval IDs in OutputIntervalId; false stores them in IntervalId. Fixed at
		/// construction, so every add and lookup on one instance uses the same field.
		/// </summary>
		protected bool UsesOutputIntervals
		{
			get; private set;
		}
		
		public DataSetOutputVariable OutputVariable
		{
			get; set;
		}

		protected DataSetOutputVariableBase( DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals )
		{
			OutputVariable = outputVariable;
			_projectId = projectId;
			UsesOutputIntervals = usesOutputIntervals;
		}

		/// <summary>
		/// A new output variable gets its ID from EntityIdManager, a caller-given display order,
		/// IncludeMissingValues off and the given type, and starts with no input variables.
		/// </summary>
		protected DataSetOutputVariableBase( int projectId, int displayOrder, bool usesOutputIntervals, OutputVariableType outputVariableType )
		{
			_projectId = projectId;
			// Create a new Output Variable with no aliases
			OutputVariable = new DataSetOutputVariable();
			OutputVariable.DataSetOutputVariableId = EntityIdManager.GetNextIdIfNecessary( OutputVariable.DataSetOutputVariableId );
			OutputVariable.DisplayOrder = displayOrder;
			OutputVariable.IncludeMissingValues = false;
			OutputVariable.OutputVariableType = outputVariableType;

			UsesOutputIntervals = usesOutputIntervals;
		}
	}

	public sealed class DataSetOutputVariableCalculated : DataSetOutputVariableCalculatedRecodedBase
	{
		internal DataSetOutputVariableCalculated( DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals )
			: base( outputVariable, projectId, usesOutputIntervals )
		{
		}

		/// <summary>
		/// A newly built calculated variable starts with intervals not applied and JavaScript as
		/// its script language; the adopting constructor keeps whatever the existing variable
		/// holds.
		/// </summary>
		internal DataSetOutputVariableCalculated( int projectId, int displayOrder, bool usesOutputIntervals )
			: base( projectId, displayOrder, usesOutputIntervals, OutputVariableType.Calculated )
		{
			OutputVariable.ApplyIntervalsMethod = ApplyIntervalsMethod.DoNotApply;
			OutputVariable.ScriptLanguage = ScriptLanguage.JavaScript;
		}



		/// <summary>
		/// Returns the new alias, or an empty string when an input variable with the same entity,
		/// category and interval is already present, so callers can tell a duplicate from a
		/// success.
		/// </summary>
		public string CreateNewVariable( int entityId, DataSetExportableEntityType entityType, VariableType variableType, VariableGroupCategory category, string displayName, int? intervalId, string intervalName )
		{
			if ( DoesAliasExist( entityId, entityType, category, intervalId ) )
			{
				return string.Empty;
			}

			string alias = CreateNewVariableAlias();

			DataSetInputVariable inputVariable = new DataSetInputVariable();
			OutputVariable.DataSetInputVariableList.Add( inputVariable );

			inputVariable.Category = category;
			inputVariable.DataSetVariableAlias = alias;
			inputVariable.DisplayName = displayName;
			inputVariable.IsInCalculation = true;
			inputVariable.SetEntityId( entityId, entityType );
			inputVariable.VariableType = variableType;
			inputVariable.IntervalName = intervalName;

			if ( intervalId != null )
			{
				if ( UsesOutputIntervals )
				{
					inputVariable.OutputIntervalId = intervalId;
				}
				else
				{
					inputVariable.IntervalId = intervalId;
				}
			}
			else if ( ( category == VariableGroupCategory.Interval ) && ( OutputVariable.ApplyIntervalsMethod == ApplyIntervalsMethod.DoNotApply ) )
			{
				OutputVariable.ApplyIntervalsMethod = ApplyIntervalsMethod.DataSetIntervals;
			}

			if ( entityType == DataSetExportableEntityType.Medication )
			{
				// Store off project ID, so we can find correct medication iteration at run-time.
				inputVariable.ProjectId = _projectId;
			}

			return alias;
		}

		public void DeleteVariableAlias( int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, int? intervalId )
		{
			DataSetInputVariable inputVariable = FindInputVariable( entityId, entityType, category, intervalId );
			DeleteAlias( inputVariable );
		}

		/// <summary>
		/// Single throws when no input variable, or more than one, has this ID.
		/// </summary>
		public void DeleteVariableAlias( int dataSetInputVariableId )
		{
			DataSetInputVariable inputVariable = OutputVariable.DataSetInputVariableList.Single( v => v.DataSetInputVariableId == dataSetInputVariableId );
			DeleteAlias( inputVariable );
		}

		/// <summary>
		/// Both the alias keys and the text are upper-cased first, so a lower-case v3 in the
		/// expression matches an alias stored as V3.
		/// </summary>
		public List<ValidationMessage> ValidateExpression( ScriptLanguage scriptLanguage, string expression, string userDefinedFunctions )
		{
			IDictionary<string, VariableType> variableAliasTypes = GetUpperCasedVariableAliasTypes();
			expression = NumericCalculationUtils.UpperCaseCalculatedVariableAliases( expression );
			userDefinedFunctions = NumericCalculationUtils.UpperCaseCalculatedVariableAliases( userDefinedFunctions );
			return ValidateExpressionAndAliases( scriptLanguage, variableAliasTypes, expression, userDefinedFunctions );
		}

		internal DataSetOutputVariableCalculated Clone()
		{
			// The result keeps the same project ID and interval mode and wraps the output
			// variable's own Clone.
			return new DataSetOutputVariableCalculated( OutputVariable.Clone(), _projectId, UsesOutputIntervals );
		}

		protected override void AdjustCalculatedVariableType()
		{
			// For example, an empty recoded value list gives Calculated, while one or more recoded
			// values give CalculatedVariableWithPickList.
			OutputVariable.OutputVariableType = ( OutputVariable.RecodedVariableValueList.Count == 0 )
				                                    ? OutputVariableType.Calculated
				                                    : OutputVariableType.CalculatedVariableWithPickList;
		}

		/// <summary>
		/// Returns the lowest unused alias from V1 to V9999; with V1 and V3 taken it returns V2, so
		/// gaps left by deletions are reused. It throws once all 9999 are taken.
		/// </summary>
		private string CreateNewVariableAlias()
		{
			for ( int i = 1; i <= 9999; i++ )
			{
				string alias = "V" + i;
				if ( IsAliasUsed( alias ) )
				{
					continue;
				}
				return alias;
			}
			throw new Exception( "Could not find an available Variable Alias." );
		}

		/// <summary>
		/// True when an Interval-category input has neither IntervalId nor OutputIntervalId,
		/// meaning it applies across all intervals.
		/// </summary>
		private bool HasAcrossAllIntervalsVariableAlias()
		{
			foreach ( DataSetInputVariable inputVariable in OutputVariable.DataSetInputVariableList )
			{
				if ( inputVariable.Category != VariableGroupCategory.Interval )
				{
					continue;
				}
				if ( !inputVariable.IntervalId.HasValue )
				{
					if ( !inputVariable.OutputIntervalId.HasValue )
					{
						return true;
					}
				}
			}
			return false;
		}

		private bool IsAliasUsed( string alias )
		{
			foreach ( DataSetInputVariable inputVariable in OutputVariable.DataSetInputVariableList )
			{
				if ( alias == inputVariable.DataSetVariableAlias )
				{
					return true;
				}
			}
			return false;
		}

		private void DeleteAlias( DataSetInputVariable inputVariable )
		{
			OutputVariable.DataSetInputVariableList.Remove( inputVariable );
			// Only intervals that are currently applied are reconsidered, and they are turned off
			// only when no all-intervals input remains after the removal.
			if ( ( OutputVariable.ApplyIntervalsMethod != ApplyIntervalsMethod.DoNotApply ) && ( !HasAcrossAllIntervalsVariableAlias() ) )
			{
				OutputVariable.ApplyIntervalsMethod = ApplyIntervalsMethod.DoNotApply;
			}
		}

		/// <summary>
		/// Returns the first input variable that matches the entity, the category and the interval
		/// in the field chosen by UsesOutputIntervals, or null if none matches.
		/// </summary>
		private DataSetInputVariable FindInputVariable( int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, int? intervalId )
		{
			int? outputIntervalId = null;
			int? usedIntervalId = null;

			if ( entityType == DataSetExportableEntityType.Variable )
			{
				// A plain Variable ID that belongs to a system variable is looked up as
				// SystemVariable.
				entityType = ( SystemVariableEnum.IsSystemVariable( entityId ) )
					             ? DataSetExportableEntityType.SystemVariable
					             : DataSetExportableEntityType.Variable;
			}

			// Only one of the two interval fields gets the ID, and the other must be null to
			// match; with UsesOutputIntervals true and intervalId 5, a match needs
			// OutputIntervalId 5 and IntervalId null.
			if ( UsesOutputIntervals )
			{
				outputIntervalId = intervalId;
			}
			else
			{
				usedIntervalId = intervalId;
			}

			foreach ( DataSetInputVariable inputVariable in OutputVariable.DataSetInputVariableList )
			{
				if ( ( inputVariable.EntityId == entityId ) && ( inputVariable.EntityType == entityType ) )
				{
					if ( ( inputVariable.IntervalId == usedIntervalId ) && ( inputVariable.Category == category ) )
					{
						if ( inputVariable.OutputIntervalId == outputIntervalId )
						{
							return inputVariable;
						}
					}
				}
			}
			return null;
		}

		public bool DoesAliasExist( int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, int? intervalId )
		{
			return FindInputVariable( entityId, entityType, category, intervalId ) != null;
		}

		private IDictionary<string, VariableType> GetUpperCasedVariableAliasTypes()
		{
			Dictionary<string, VariableType> dict = new Dictionary<string, VariableType>();
			foreach ( DataSetInputVariable variableAlias in OutputVariable.DataSetInputVariableList )
			{
				string key = variableAlias.DataSetVariableAlias.ToUpper();
				// Add throws if two aliases become equal once upper-cased.
				dict.Add( key, variableAlias.VariableType );
			}
			return dict;
		}

		/// <summary>
		/// Runs its checks in order and returns at the first stage with errors: a semicolon in the
		/// expression, unknown aliases in the expression, unknown aliases in the user-defined
		/// functions, and then ScriptEvaluator.
		/// </summary>
		private static List<ValidationMessage> ValidateExpressionAndAliases( ScriptLanguage language,
		                                                                     IDictionary<string, VariableType> variableAliasTypes,
		                                                                     string expression,
		                                                                     string userDefinedFunctions )
		{
			List<ValidationMessage> errors = new List<ValidationMessage>();
			if ( expression.Contains( ";" ) )
			{
				errors.Add( new ValidationMessage( "ExpressionWithSemiColon" ) );
				return errors;
			}
			ValidateAliasesUsedInExpression( variableAliasTypes, expression, errors );
			if ( errors.Count > 0 )
			{
				return errors;
			}
			ValidateAliasesUsedInExpression( variableAliasTypes, userDefinedFunctions, errors );
			if ( errors.Count > 0 )
			{
				return errors;
			}
			ValidationMessage expressionValidationMessage = ScriptEvaluator.ValidateExpressionThatUsesVariableDeclarations( language, variableAliasTypes, expression, userDefinedFunctions );
			if ( expressionValidationMessage != null )
			{
				errors.Add( expressionValidationMessage );
			}
			return errors;
		}

		/// <summary>
		/// Scans for V followed by digits outside single- or double-quoted text and reports each
		/// alias not found in the dictionary. For "V1 + v12" with aliases V1 and V2, the scan
		/// builds V1, which is found, then V12, which gets an InvalidAlias message.
		/// </summary>
		private static void ValidateAliasesUsedInExpression( IDictionary<string, VariableType> variableAliasTypes, string expression, List<ValidationMessage> errors )
		{
			bool buildingAlias = false;
			bool inSingleQuote = false;
			bool inDoubleQuote = false;
			string possibleAlias = string.Empty;
			for ( int i = 0; i < expression.Length; i++ )
			{
				// A quote of one kind toggles only when the scan is not inside the other kind, so
				// "it's" does not open a single-quoted run.
				if ( !inDoubleQuote && expression[i] == '\'' )
				{
					inSingleQuote = !inSingleQuote; // Toggle state;
				}
				else if ( !inSingleQuote && expression[i] == '"' )
				{
					inDoubleQuote = !inDoubleQuote; // Toggle state;
				}
				else if ( !buildingAlias && !inSingleQuote && !inDoubleQuote && ( Char.ToUpper( expression[i] ) == 'V' ) )
				{
					if ( i != expression.Length - 1 )
					{
						// If next char is a number like V1, then assume that we're starting building an alias.								
						if ( Char.IsNumber( expression[i + 1] ) )
						{
							// The V is stored upper-case whatever its case in the text, so lookups
							// match the upper-cased keys.
							possibleAlias = "V";
							buildingAlias = true;
						}
					}
				}
				else if ( buildingAlias )
				{
					// The digit at i is appended and the alias is checked when the string ends or
					// the next character is not a digit.
					if ( ( i == expression.Length - 1 ) ||
					     ( !Char.IsNumber( expression[i + 1] ) ) ) // Done building possible alias (i.e. V12).
					{
						buildingAlias = false;
						possibleAlias += expression[i]; // append digit.
						if ( !variableAliasTypes.ContainsKey( possibleAlias ) )
						{
							errors.Add( new ValidationMessage( "InvalidAlias", possibleAlias ) );
						}
					}
					else if ( Char.IsNumber( expression[i] ) )
					{
						possibleAlias += expression[i];
					}
				}
			}
		}
	}
}
