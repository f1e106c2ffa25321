/*
 * Reports DateTime as its type and converts the stored text at an index through DateUtils.Parse.
 */
using System;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Filtering
{
	public class FilterVariableDateTime : FilterVariable
	{
		internal FilterVariableDateTime(int intervalId, int outputVariableId, string variableName) 
			: base(intervalId, outputVariableId, variableName)
		{
		}

		#region Public Methods

        public override Type Type
        {
            get { return typeof(DateTime); }
        }

		public override object GetConvertedValue(int index)
		{
			var textualValue = Values[index];
		    // Null or empty text becomes null rather than being parsed.
		    return string.IsNullOrEmpty(textualValue) ? null : (object)DateUtils.Parse(textualValue);
		}

		#endregion
	}
}
