using System;
using System.Runtime.Serialization;

/// <summary>
/// SMART Library Controller Exception
/// </summary>
[DataContract]
public class SLCException
{
    /// <summary>
    /// A data-contract holder, not derived from System.Exception. It carries error text and the
    /// related item data in a service reply.
    /// </summary>
    [DataMember]
    public string ItemData { get; set; }
    [DataMember]
    public string Message { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SLCException" /> class.
    /// </summary>
    public SLCException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SLCException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public SLCException(string message)
    {
        Message = message;
    }
}
