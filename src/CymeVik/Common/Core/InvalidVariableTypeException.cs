/*
 * Exception type that passes only a caller-supplied message to the base Exception.
 */
using System;

namespace CymeVik.Common.Core
{
	public class InvalidVariableTypeException : Exception
	{
		#region Constructors

		public InvalidVariableTypeException(string message) : base(message) {}

		#endregion
	}
}
