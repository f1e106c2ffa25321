/*
 * Works out an enrollment status by running an interval expression as JScript through
 * ScriptEvaluator. The calculator registers itself with the script as "variablePanel", so gvv
 * calls in the script read values from the supplied dictionary by variable id. The script's string
 * result is then mapped to one of four accepted statuses, and anything else becomes Default.
 */
namespace CymeVik.Web.Mobile.Controls 
{
	using System.Collections;
	using System.Globalization;
	using CymeVik.Business.Variables;
	using CymeVik.Business.ExpressionEvaluation;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Utils;
	
	
	public sealed class EnrollmentStatusCalculator 
	{
		private readonly VariableExpression _intervalExpression;
		private readonly IDictionary _variableValues;

		public VariableExpression IntervalExpression {
			get { return _intervalExpression; }
		}

		private IDictionary VariableValues {
			get { return _variableValues; }
		}

		public static EnrollmentStatus GetEnrollmentStatus(string statusString) {
			if (!StringUtils.IsEmpty(statusString)) {
				EnrollmentStatus status = EnrollmentStatus.Default;
				
				try {
					// The text is parsed as a decimal and truncated toward zero, so "3.0" and
					// "3.9" both give 3. A parse failure is ignored and leaves Default.
					status = (EnrollmentStatus)(int) decimal.Parse(statusString, NumberStyles.Float);
				} catch {}


				switch (status) {
					case EnrollmentStatus.Approved:
					case EnrollmentStatus.OnStudy:
					case EnrollmentStatus.OffStudy:
					case EnrollmentStatus.Hold:
						return status;
				}
			}
			return EnrollmentStatus.Default;
		}
		
		public EnrollmentStatusCalculator(VariableExpression intervalExpression, IDictionary variableValues) {
			_intervalExpression = intervalExpression;
			_variableValues = variableValues;
		}

		/// <summary>
		/// It MUST use the function name 'gvv' 
		/// </summary>
		public object gvv(string key) {
			// Keys are parsed from the script's string argument and looked up as boxed ints, so
			// the dictionary must be keyed by int.
			int variableId = int.Parse(key);
			var value = VariableValues[variableId];
			return value;
		}
	
		public EnrollmentStatus CalculateEnrollmentStatus() {
			// With no expression the result is the enum value 0, not the result of
			// GetEnrollmentStatus.
			EnrollmentStatus status = 0;

			if (IntervalExpression != null) {
				var expression = IntervalExpression;
				string executableExpression = expression.ExecutableExpression;
				string function = expression.ExecutableUserDefinedFunctions ?? "";
				// Every occurrence of "gvv" is rewritten to call through the registered object,
				// including those inside the user-defined functions.
				executableExpression = executableExpression.Replace("gvv", "variablePanel.gvv");
				function = function.Replace("gvv", "variablePanel.gvv");
				var se = new ScriptEvaluator(ScriptLanguage.JScript, executableExpression, function);							
				se.AddObject("variablePanel", this);
				var statusString = se.Evaluate();
				status = GetEnrollmentStatus(statusString);
			}

			return status;
		}
	}
}
