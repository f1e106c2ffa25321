/*
 * Serializable data contract that pairs the variable an update concerned with a message; the
 * parameterless constructor leaves both null for deserializers or setters to fill.
 */
using System.Runtime.Serialization;

[DataContract]
public class SLCUpdateVariableException
{
	#region Public Properties

	[DataMember]
	public SLCVariable Variable { get; set; }

	[DataMember]
	public string Message { get; set; }

	#endregion Public Properties

	#region Public Constructors

	public SLCUpdateVariableException()
	{
	}

	public SLCUpdateVariableException(SLCVariable variable, string message)
	{
		Variable = variable;
		Message = message;
	}

	#endregion Public Constructors
}
