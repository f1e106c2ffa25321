using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// A OutputVariableType identifies what sort of DataSetOutputVariable (or sometimes just an OutputVariable)
	/// that we are working with.
	/// </summary>
	public enum OutputVariableType
	{
		///<summary>The output variable type is normal, that is it is just a one-to-one representation of a variable.</summary>
		[EnumMember]
		[Display(Name="Normal")]
		Normal = 0,
		///<summary>The output variable type is calculated which means that we have to go out and read a CalculatedValue.</summary>
		[EnumMember]
		[Display(Name="Calculated")]
		Calculated = 1,
		///<summary>The output variable type is recoded which means that we have to go find a RecodedValue.</summary>
		[EnumMember]
		[Display(Name="Recoded")]
		Recoded = 2,

		/// <summary>Numeric calculations can be created and have no unique ids</summary>
		[EnumMember]
		[Display(Name = "Calculated Variable with Pick List")]
		CalculatedVariableWithPickList = 3,

		/// <summary>
		/// A NumericCalculationBased types are variables that are calculated by doing 
		/// a calculation that allows for basic arithmetic operations between variables
		/// </summary>
		[EnumMember]
		[Display(Name = "Numeric Variable with Calculation")]
		NumericCalculationBased = 4
	}
}
