/*
 * Serializable error result that pairs the variable whose update was attempted with its message,
 * for data contract serialization.
 */
using System.Runtime.Serialization;

[DataContract]
public class SLCUpdateVariableException
{
  // variable attempting to update
  [DataMember]
  public SLCVariable Variable { get; set; }

  // message
  [DataMember]
  public string Message { get; set; }

  public SLCUpdateVariableException()
  {
  }

  public SLCUpdateVariableException(SLCVariable variable, string message)
  {
    Variable = variable;
    Message = message;
  }
}
