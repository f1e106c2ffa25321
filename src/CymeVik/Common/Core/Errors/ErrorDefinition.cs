using CymeVik.Common.Core.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace CymeVik.Common.Core.Errors
{
    /// <summary>
    /// This is the error definition class which establishes all codes and internal documentation for every error
    /// we can generate. Error codes cannot be redefined or removed after a release has been issued.
    /// 
    /// When adding a new error, do not add a field directly into Errors class, instead figure out what type of
    /// collection it should belong to (e.g. its a validation error, or a unique index) and add it to that
    /// sub-collection. If there is not a collection that fits, create one.
    /// </summary>
    /// <remarks>Makes all the definitions public because it allows lazy programmers to just "new" up a
    /// CymeVikException when they need to throw one rather than defining the exception object in here for
    /// the exception they are throwing. ... But please don't be that lazy programmer!</remarks>
    public partial class ErrorDefinition
    {
        /// <summary>
        /// Numeric code that identifies this error; ToString and both implicit conversions expose
        /// only this value.
        /// </summary>
        public int ErrorCode { get; private set; }
        public string Name { get; private set; }
        public ErrorType Type { get; private set; }
        /// <summary>
        /// Keys of the values the error carries, in the order they were passed to the constructor;
        /// empty when none were given.
        /// </summary>
        public ErrorParameterKey[] ParameterKeys { get; private set; }

        /// <summary>
        /// Runs once, before the type is first used. It throws if two public static fields declared
        /// on this type share a code, so a clash fails at startup instead of producing ambiguous
        /// codes.
        /// </summary>
        static ErrorDefinition()
        {
            // Iterate through all the properties and check for duplicate ErrorCode values.
            var errorNameByFieldCode = new Dictionary<int, string>();
            foreach (var field in typeof(ErrorDefinition).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // A null value from GetValue would make the ErrorCode read below throw.
                var errorDefinition = (ErrorDefinition)field.GetValue(null);
                string existingName = null;
                // The first field found with a code is kept, so the message names both the earlier
                // field and the current one.
                if (errorNameByFieldCode.TryGetValue(errorDefinition.ErrorCode, out existingName))
                    throw new Exception(string.Format("There are two CymeVikErrorDefinition properties ({0}, {1}) with the code {2}", existingName, field.Name, errorDefinition.ErrorCode));
                errorNameByFieldCode.Add(errorDefinition.ErrorCode, field.Name);
            }
        }
        /// <summary>
        /// Parameterless constructor leaves the code at 0, the name null, the type at its default
        /// and ParameterKeys null.
        /// </summary>
        public ErrorDefinition() { }
        /// <summary>
        /// Internal, so only this assembly can add codes. The params array is stored as given, so a
        /// definition with no keys gets an empty array.
        /// </summary>
        internal ErrorDefinition(int errorCode, string name, ErrorType type, params ErrorParameterKey[] parameterKeys)
        {
            this.ErrorCode = errorCode;
            this.Name = name;
            this.Type = type;
            this.ParameterKeys = parameterKeys;
        }

        public override string ToString()
        {
            // Invariant culture keeps the code free of group separators or culture-specific
            // digits, so 10001 always prints as "10001".
            return ErrorCode.ToString(CultureInfo.InvariantCulture);
        }

        public CymeVikError ToError()
        {
            return new CymeVikError(this);
        }

        /// <summary>
        /// Lets a definition be passed where a string code is expected. A null definition throws
        /// here instead of becoming null.
        /// </summary>
        public static implicit operator string(ErrorDefinition errorDefinition)
        {
            return errorDefinition.ErrorCode.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lets a definition be compared with or stored as a plain int code. A null definition
        /// throws.
        /// </summary>
        public static implicit operator int(ErrorDefinition errorDefinition)
        {
            return errorDefinition.ErrorCode;
        }
    }
}
