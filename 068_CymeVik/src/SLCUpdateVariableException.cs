using System.Runtime.Serialization;

/// <summary>
/// SMART Library Controller Exception
/// </summary>
[DataContract]
public class SLCUpdateVariableException
{
    /// <summary>
    /// Serialized in a reply rather than thrown, since it does not derive from Exception. It pairs
    /// the variable that failed to update with its message.
    /// </summary>
    [DataMember]
    public SLCVariable Variable { get; set; }
    [DataMember]
    public string Message { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SLCUpdateVariableException" /> class.
    /// </summary>
    public SLCUpdateVariableException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SLCUpdateVariableException" /> class.
    /// </summary>
    /// <param name="variable">The variable.</param>
    /// <param name="message">The message.</param>
    public SLCUpdateVariableException(SLCVariable variable, string message)
    {
        Variable = variable;
        Message = message;
    }
}
