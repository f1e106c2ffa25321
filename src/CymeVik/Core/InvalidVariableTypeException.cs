/*
 * Exception type with the four standard constructors, including the serialization constructor,
 * which restores state through the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace CymeVik.Core
{
	public class InvalidVariableTypeException : Exception
	{
		public InvalidVariableTypeException() {}
		public InvalidVariableTypeException(string message) : base(message) { }
		public InvalidVariableTypeException(string message, Exception innerException) : base(message, innerException) { }
		public InvalidVariableTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
