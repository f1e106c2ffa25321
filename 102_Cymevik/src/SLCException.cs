/*
 * Carries an error message and related item text as a serializable data contract; neither
 * constructor sets ItemData, which stays null until assigned.
 */
using System.Runtime.Serialization;

[DataContract]
public class SLCException
{
	#region Public Properties

	[DataMember]
	public string ItemData { get; set; }

	[DataMember]
	public string Message { get; set; }

	#endregion Public Properties

	#region Public Constructors

	public SLCException()
	{
	}

	public SLCException(string message)
	{
		Message = message;
	}

	#endregion Public Constructors
}
