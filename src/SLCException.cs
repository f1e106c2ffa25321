/*
 * Serializable error result that carries a message and related item data through data contract
 * serialization.
 */
using System.Runtime.Serialization;

[DataContract]
public class SLCException
{
  [DataMember]
  public string ItemData { get; set; }

  // returned message
  [DataMember]
  public string Message { get; set; }

  public SLCException()
  {
  }

  public SLCException(string message)
  {
    Message = message;
  }
}
