/*
 * Wraps a user's expression and its user-defined functions, resolves the aliases they reference
 * through a VariableAliasProvider, and turns them into executable text in which each alias is
 * replaced by its variable id. The parsed form, the dependent variables and the executable strings
 * are each computed on first access and cached, and
 * ResetExecutableExpressionAndUserDefinedFunctions clears the parse and executable caches.
 * Consolidate inlines nested numeric-calculation variables into one expression. Validation gathers
 * alias, assignment and character errors first and runs the script check only when none were
 * found. A second construction path builds an instance straight from already-executable text and a
 * given set of dependent variables.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.ExpressionEvaluation;

namespace CymeVik.Business.Variables
{
	public class VariableExpression 
	{
		public const string InvalidAliasCommentTemplate = "/*InvalidAlias:{0}*/";

		/// <summary>
		/// Shared by every instance and incremented for each generated prefix; only its value
		/// modulo 1000 appears in the prefix.
		/// </summary>
		private static volatile int _prefixCount = 1;

		private IDictionary<string, IVariable> _dependentVariables;
		private string _executableExpression;
		private string _executableUserDefinedFunctions;
		private bool _hasAssignments;

		private readonly string _expression;
		private ParsedVariableExpression _parsedExpression;
		private readonly string _prependedExpression;
		private readonly string _prependedUserDefinedFunctions;
		private readonly string _uniquePrefix;
		private readonly string _userDefinedFunctions;
		private readonly VariableAliasProvider _variableAliasProvider;

		private readonly IList<string> _allInvalidAliases = new List<string>();

		private readonly IList<Variable> _numericCalculationVariables = new List<Variable>();

		/// <summary>
		/// Keyed by each dependent variable's Code rather than by the alias it was found under, and
		/// rebuilt on every read.
		/// </summary>
		private IDictionary<string, VariableType> AliasTypesDictionary
		{
			get
			{
				IDictionary<string, VariableType> aliasTypes = new Dictionary<string, VariableType>();
				foreach (IVariable variable in DependentVariables.Values)
				{
					aliasTypes.Add(variable.Code, variable.VariableType);
				}

				return aliasTypes;
			}
		}

		public bool AllowDoubleQuotesInExpression { get; set; }

		public bool AllowSemiColonInExpression { get; set; }

		public IDictionary<string, IVariable> DependentVariables
		{
			get
			{
				if (_dependentVariables == null)
				{
					InitializeDependentVariables();
				}

				return _dependentVariables;
			}
			set { _dependentVariables = value; }
		}

		public string ExecutableExpression
		{
			get
			{
				if (_executableExpression == null)
				{
					_executableExpression = ReplaceAliasWithVariableId(ParsedExpression.ParsedExpression);
				}
				return _executableExpression;
			}
		}

		public string ExecutableUserDefinedFunctions
		{
			get
			{
				if (_executableUserDefinedFunctions == null)
				{
					_executableUserDefinedFunctions = ReplaceAliasWithVariableId(ParsedExpression.ParsedUserDefinedFunctions);
				}
				return _executableUserDefinedFunctions;
			}
		}

		public string Expression => _expression;

		/// <summary>
		/// Instances built from executable text have no source expression, so they report the flag
		/// given at creation instead of parsing.
		/// </summary>
		public bool HasAssignments => _expression == null ? _hasAssignments : ParsedExpression.HasAssignments;

		public string UserDefinedFunctions => _userDefinedFunctions;

		public ParsedVariableExpression ParsedExpression
		{
			get
			{
				if (_parsedExpression == null)
				{
					// Parses the prefixed forms, not the raw text, so function names in the parse
					// already carry the unique prefix.
					_parsedExpression = new ParsedVariableExpression(PrependedExpression, PrependedUserDefinedFunctions);
				}

				return _parsedExpression;
			}
		}

		public string PrependedExpression => _prependedExpression;

		public string PrependedUserDefinedFunctions => _prependedUserDefinedFunctions;

		public IList<Variable> NumericCalculationVariables => _numericCalculationVariables;

		public VariableAliasProvider VariableAliasProvider => _variableAliasProvider;

		public static VariableExpression CreateFromExecutableExpression(IDictionary<string, IVariable> dependentVariables, string expression, string userDefinedFunctions, bool hasAssignments)
		{
			return new VariableExpression(dependentVariables, expression, userDefinedFunctions) {_hasAssignments = hasAssignments};
		}

		/// <summary>
		/// Leaves the source expression, prefix and alias provider unset, so only the executable
		/// strings and dependent variables are meaningful on such an instance.
		/// </summary>
		private VariableExpression(IDictionary<string, IVariable> dependentVariables, string executableExpression, string executableUserDefinedFunctions)
		{
			_dependentVariables = dependentVariables;
			_executableExpression = executableExpression;
			_executableUserDefinedFunctions = executableUserDefinedFunctions;
		}

		/// <summary>
		/// Passes no numeric-calculation list, so the instance keeps its own empty list, and a null
		/// prefix, so a fresh one is generated.
		/// </summary>
		public VariableExpression(VariableAliasProvider variableAliasProvider, string uniquePrefix, string expression, string userDefinedFunctions) : this(variableAliasProvider, null, uniquePrefix, expression, userDefinedFunctions)
		{
		}

		public VariableExpression Consolidate()
		{
			// Starts with an empty shared list and a guard of zero; the result is null if the
			// guard limit is passed.
			return ConsolidateExpressions(this, new List<Variable>(), 0);
		}

		public override bool Equals(object compareObject)
		{
			if (compareObject == null)
				return false;

			// Equality compares source text, functions and the caller-supplied prefix; a generated
			// prefix is not stored, so it does not take part.
			var compareExpression = (VariableExpression)compareObject;

			return (Expression == compareExpression.Expression)
				&& (UserDefinedFunctions == compareExpression.UserDefinedFunctions)
				&& (_uniquePrefix == compareExpression._uniquePrefix);
		}

		public HashSet<string> GetAliases()
		{
			return ParsedExpression.Aliases;
		}

		public HashSet<string> GetVariableReferenceAliases()
		{
			return ParsedExpression.AllReferenceAliases;
		}

		public HashSet<string> GetVariableAliasDefinitions()
		{
			return ParsedExpression.AliasDefinitions;
		}

		/// <summary>
		/// Throws if Expression or UserDefinedFunctions is null, as on instances built from an
		/// executable expression.
		/// </summary>
		public override int GetHashCode()
		{
			return Expression.GetHashCode()
				^ UserDefinedFunctions.GetHashCode()
				^ (_uniquePrefix?.GetHashCode() ?? 0);
		}

		public bool HasInvalidAliasSubstitutions => _allInvalidAliases.Count > 0;

		public void ResetExecutableExpressionAndUserDefinedFunctions()
		{
			_parsedExpression = null;
			_executableExpression = null;
			_executableUserDefinedFunctions = null;
		}

		/// <summary>
		/// Assignments count as invalid here, and the JavaScript objects given are passed on to the
		/// script check.
		/// </summary>
		public List<CymeVikError> ValidateSubjectReport(System.Collections.IDictionary jsObjects)
		{
			return Validate(false, jsObjects, false, false, true, true);
		}

		public List<ValidationMessage> ValidateVariablePanelExpression(bool areVariableValueAssignmentsValid, bool isDependency, bool useHtmlErrorMessage)
        {
            List<CymeVikError> errors = Validate(areVariableValueAssignmentsValid, null, true, isDependency, false, useHtmlErrorMessage);
            List<ValidationMessage> messages = new List<ValidationMessage>();
            foreach (CymeVikError error in errors)
            {
                messages.Add(error.ToValidationMessage());
            }

            return messages;
        }

		/// <summary>
		/// Every failed rule adds an error and later rules still run, so one call can report
		/// several problems.
		/// </summary>
		private List<CymeVikError> Validate(bool areVariableValueAssignmentsValid, System.Collections.IDictionary jsObjects, bool isVariablePanel, bool isDependency, bool isSubjectReport, bool useHtmlErrorMessage)
		{
			var errors = new List<CymeVikError>();

			if (StringUtils.IsEmpty(Expression) && !StringUtils.IsEmpty(UserDefinedFunctions))
			{
				errors.Add(ErrorDefinition.Expression.UserDefinedFunctionButNoExpression.ToError());
			}

			if (!AllowSemiColonInExpression && Expression.Contains(";"))
			{
				errors.Add(ErrorDefinition.Expression.ExpressionWithSemiColon.ToError());
			}

			foreach (string alias in GetInvalidAliases())
			{
				errors.Add(ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError(alias));
			}

			// Assignments to a dependent numeric calculation are reported even when assignments in
			// general are allowed.
			ICollection<string> assignmentAliases = ParsedExpression.AssignmentAliases;
			if (!areVariableValueAssignmentsValid && assignmentAliases.Count > 0)
			{
				string aliasesString = StringUtils.GetDelimitedString(assignmentAliases, ", ");
				errors.Add(ErrorDefinition.Expression.ExpressionWithValueBeingSet.ToError(aliasesString));
			}

			foreach (string key in assignmentAliases)
			{
				if (DependentVariables.TryGetValue(key, out IVariable variable) &&
				    variable.VariableType == VariableType.NumericCalculation)
				{
					errors.Add(ErrorDefinition.Expression.ExpressionSetsValueOfNumericCalculation.ToError(key));
				}
			}

			if (!AllowDoubleQuotesInExpression && _expression.IndexOf("\"") > -1)
			{
				errors.Add(ErrorDefinition.Expression.ExpressionWithDoubleQuote.ToError());
			}

			// The script validator only runs on an expression that passed every earlier rule, so
			// its message never repeats those errors.
			if (errors.Count == 0)
			{
				string expression = ParsedExpression.ParsedExpression;
				string userDefinedFunctions = ParsedExpression.ParsedUserDefinedFunctions;

				CymeVikError error = ScriptEvaluator.ValidateExpression(ScriptLanguage.JavaScript, AliasTypesDictionary,
                    expression, userDefinedFunctions, isVariablePanel, isDependency, isSubjectReport, useHtmlErrorMessage,
                    jsObjects);
				if (error != null)
				{
					errors.Add(error);
				}
			}

			return errors;
		}

		/// <summary>
		/// For each numeric-calculation dependent, its own expression is consolidated first and
		/// then substituted in parentheses wherever its code appears in this expression and in
		/// these functions, with the dependent's functions placed ahead of these. Example: "A + 1"
		/// where A is "B * 2" becomes "(B * 2) + 1". The guard goes up once per numeric-calculation
		/// dependent visited, at any depth, and passing 100 makes the whole result null.
		/// </summary>
		private static VariableExpression ConsolidateExpressions(VariableExpression expression, IList<Variable> numericCalculationVariables, int infiniteLoopGuard)
		{
			if (infiniteLoopGuard > 100)
			{
				return null;
			}

			// The collection is read once from the starting expression, so later rebuilds of
			// expression do not change which dependents are visited.
			foreach (Variable dependentVariable in expression.DependentVariables.Values)
			{
				if (dependentVariable != null && dependentVariable.VariableType == VariableType.NumericCalculation)
				{
					if (!numericCalculationVariables.Contains(dependentVariable))
					{
						numericCalculationVariables.Add(dependentVariable);
					}

					if (dependentVariable.VariableAliasProvider == null)
					{
						// Lets a dependent without its own provider resolve aliases through the
						// provider of the expression that references it.
						dependentVariable.VariableAliasProvider = expression._variableAliasProvider;
					}

					VariableExpression dependentVariableExpression = ConsolidateExpressions(dependentVariable.VariableExpression,
						numericCalculationVariables, ++infiniteLoopGuard);
					if (dependentVariableExpression == null)
					{
						return null;
					}
					string consolidatedExpression = NumericCalculationUtils.ReplaceExportNameWithStringIgnoreIfFollowedByDot(expression.PrependedExpression,
						dependentVariable.Code, "(" + dependentVariableExpression.PrependedExpression + ")");
					string consolidatedUdf = NumericCalculationUtils.ReplaceExportNameWithStringIgnoreIfFollowedByDot(expression.PrependedUserDefinedFunctions,
						dependentVariable.Code, "(" + dependentVariableExpression.PrependedExpression + ")");
					string udfFromDependents = dependentVariableExpression.PrependedUserDefinedFunctions;
					// An empty, non-null prefix means the already-prefixed text is not given a new
					// prefix, and the shared list collects every numeric calculation found.
					expression = new VariableExpression(expression._variableAliasProvider, numericCalculationVariables, "", consolidatedExpression, udfFromDependents + "\r\n" + consolidatedUdf);
				}
			}

			return expression;
		}

		private VariableExpression(VariableAliasProvider variableAliasProvider, IList<Variable> numericCalculationVariables, string uniquePrefix, string expression, string userDefinedFunctions)
		{
			if (variableAliasProvider == null)
			{
				throw new Exception("VariableAliasProvider cannot be null.");
			}

			// Stored before a default is generated, so equality and hashing see null for an
			// instance whose prefix was generated.
			_uniquePrefix = uniquePrefix;

			if (uniquePrefix == null)
			{
				uniquePrefix = GetPrefix();
			}

			if (expression == null)
			{
				expression = string.Empty;
			}

			if (userDefinedFunctions == null)
			{
				userDefinedFunctions = string.Empty;
			}

			_variableAliasProvider = variableAliasProvider;
			if (numericCalculationVariables != null)
			{
				_numericCalculationVariables = numericCalculationVariables;
			}

			_expression = expression;
			_userDefinedFunctions = userDefinedFunctions;

			// Function calls in both texts get the same prefix, with the user-defined functions
			// used as the second text in both calls.
			_prependedExpression = NumericCalculationUtils.PrependToFunctionCalls(uniquePrefix, expression, userDefinedFunctions);
			_prependedUserDefinedFunctions = NumericCalculationUtils.PrependToFunctionCalls(uniquePrefix, userDefinedFunctions, userDefinedFunctions);
		}

		/// <summary>
		/// Differs from the unresolved-alias list: it checks only plain aliases, and also flags
		/// variables that resolve but are inactive.
		/// </summary>
		private IList<string> GetInvalidAliases()
		{
			HashSet<string> aliases = GetAliases();
			IList<string> invalidAliases = new List<string>();

			foreach (string token in aliases)
			{
				DependentVariables.TryGetValue(token, out IVariable variable);
				if (variable == null || !variable.IsActive)
				{
					invalidAliases.Add(token);
				}
			}

			return invalidAliases;
		}

		private void InitializeDependentVariables()
		{
			_allInvalidAliases.Clear();
			// Assigned before the loops so that the DependentVariables getter used inside them
			// returns this dictionary instead of initializing again.
			_dependentVariables = CollectionUtils.CreateCaseInsensitiveDictionary<IVariable>();

			if (_variableAliasProvider != null)
			{
				foreach (string token in GetAliases())
				{
					IVariable variable = _variableAliasProvider.GetVariableFromAlias(token);
					if (variable == null)
					{
						_allInvalidAliases.Add(token);
					}
					else
					{
						DependentVariables.Add(token, variable);
					}
				}

				// Reference aliases and alias definitions add entries only when the alias is not
				// already present, but an unresolved one is recorded again each time it fails.
				foreach (string token in GetVariableReferenceAliases())
				{
					IVariable variable = _variableAliasProvider.GetVariableFromAlias(token);
					if (variable == null)
					{
						_allInvalidAliases.Add(token);
					}
					else if (!DependentVariables.ContainsKey(token))
					{
						DependentVariables.Add(token, variable);
					}
				}

				foreach (string token in GetVariableAliasDefinitions())
				{
					IVariable variable = _variableAliasProvider.GetVariableFromAlias(token);
					if (variable == null)
					{
						_allInvalidAliases.Add(token);
					}
					else if (!DependentVariables.ContainsKey(token))
					{
						DependentVariables.Add(token, variable);
					}
				}
			}
		}

		/// <summary>
		/// Each dependent's code is swapped for its id in the four lookup call forms, matching
		/// case-insensitively. For instance gvid('Age') with id 42 becomes 42, and gvv('Age')
		/// becomes gvv('42').
		/// </summary>
		private string ReplaceAliasWithVariableId(string expression)
		{
			if (StringUtils.IsEmpty(expression))
			{
				return "";
			}

			string exe = expression;
			if (DependentVariables?.Count > 0)
			{
				foreach (Variable variable in DependentVariables.Values)
				{
					exe = exe.ReplaceCaseInsensitive("gvid('" + variable.Code + "')", $"{variable.VariableId}");
					exe = exe.ReplaceCaseInsensitive("gvv('" + variable.Code + "')", $"gvv('{variable.VariableId}')");
					exe = exe.ReplaceCaseInsensitive("gvc('" + variable.Code + "')", $"gvc('{variable.VariableId}')");
					exe = exe.ReplaceCaseInsensitive("gvd('" + variable.Code + "')", $"gvd('{variable.VariableId}')");
				}
			}

			if (_allInvalidAliases.Count > 0)
			{
				foreach (string invalidAlias in _allInvalidAliases)
				{
					string invalidComment = string.Format(InvalidAliasCommentTemplate, invalidAlias);

					exe = exe.ReplaceCaseInsensitive("gvid('" + invalidAlias + "')", $"{0}" + invalidComment);
					exe = exe.ReplaceCaseInsensitive("gvv('" + invalidAlias + "')", $"gvv('{0}')" + invalidComment);
					exe = exe.ReplaceCaseInsensitive("gvc('" + invalidAlias + "')", $"gvc('{0}')" + invalidComment);
					exe = exe.ReplaceCaseInsensitive("gvd('" + invalidAlias + "')", $"gvd('{0}')" + invalidComment);
				}
			}

			return exe;
		}

		private static string GetPrefix()
		{
			DateTime dt = DateTime.Now;
			// The prefix is "V", then a timestamp string, then the counter modulo 1000, so a
			// counter value of 1001 adds "1".
			return "V" + dt.ToString("yyMMddHHMM") + (_prefixCount++ % 1000);
		}

		/// <summary>
		/// A singleton holding metadata for the Expression and UserDefinedFunctions properties,
		/// exposed to each instance through Metadata.
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata()
			{
			}

			public static ClassMetadata Instance { get; } = new ClassMetadata();

			public PropertyMetadata Expression = new PropertyMetadata("Expression", false, 500, typeof(string), false);

			public PropertyMetadata UserDefinedFunctions = new PropertyMetadata("UserDefinedFunction", false, null, typeof(string), false);
		}

		public ClassMetadata Metadata => ClassMetadata.Instance;
	}
}
