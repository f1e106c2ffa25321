/*
 * Typed factories for errors with one to seven parameters. Each subclass hands its code, name,
 * type and parameter keys to the non-generic ErrorDefinition base. Its ToError then builds a
 * CymeVikError from this definition plus the values, passed in type-argument order. The type
 * arguments only limit what callers may pass at compile time: CymeVikError receives the values as
 * a plain object array and pairs value i with the key at position i. Keeping the keys and the type
 * arguments in the same order is what puts each value under the right key.
 */
namespace CymeVik.Common.Core.Errors
{
    public class ErrorDefinition<T1> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1)
            : base(errorCode, name, type, parameter1)
        {
        }

        /// <summary>
        /// The argument always becomes a single element of the params array, even when T1 is itself
        /// an array, because an unconstrained T1 has no implicit conversion to object[]. So with T1
        /// as int[], ToError(new[] {1, 2}) yields one parameter value holding the whole array.
        /// </summary>
        public CymeVikError ToError(T1 parameter)
        {
            return new CymeVikError(this, parameter);
        }
    }

    /// <summary>
    /// Two-parameter form; the order of the type arguments must match the order of the keys,
    /// because CymeVikError pairs keys and values by position.
    /// </summary>
    public class ErrorDefinition<T1, T2> : ErrorDefinition
    {
        public ErrorDefinition(
            int errorCode,
            string name,
            ErrorType type,
            ErrorParameterKey parameter1,
            ErrorParameterKey parameter2)
            : base(errorCode, name, type, parameter1, parameter2)
        {
        }

        /// <summary>
        /// The values reach CymeVikError as [parameter1, parameter2]. With keys (A, B) the
        /// resulting Parameters are {A = parameter1, B = parameter2}, and swapping the keys in the
        /// constructor would swap which value each key names.
        /// </summary>
        public CymeVikError ToError(T1 parameter1, T2 parameter2)
        {
            return new CymeVikError(this, parameter1, parameter2);
        }
    }

    public class ErrorDefinition<T1, T2, T3> : ErrorDefinition
    {
        /// <summary>
        /// Nothing here checks that a key appears only once. A repeated key makes CymeVikError's
        /// constructor throw from Dictionary.Add as soon as values exist for both positions.
        /// </summary>
        public ErrorDefinition(
            int errorCode,
            string name,
            ErrorType type,
            ErrorParameterKey parameter1,
            ErrorParameterKey parameter2,
            ErrorParameterKey parameter3)
            : base(errorCode, name, type, parameter1, parameter2, parameter3)
        {
        }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3)
        {
            return new CymeVikError(this, parameter1, parameter2, parameter3);
        }
    }

    public class ErrorDefinition<T1, T2, T3, T4> : ErrorDefinition
    {
        public ErrorDefinition(
            int errorCode,
            string name,
            ErrorType type,
            ErrorParameterKey parameter1,
            ErrorParameterKey parameter2,
            ErrorParameterKey parameter3,
            ErrorParameterKey parameter4)
            : base(errorCode, name, type, parameter1, parameter2, parameter3, parameter4)
        {
        }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4)
        {
            return new CymeVikError(this, parameter1, parameter2, parameter3, parameter4);
        }
    }


    public class ErrorDefinition<T1, T2, T3, T4, T5> : ErrorDefinition
    {
        public ErrorDefinition(
            int errorCode,
            string name,
            ErrorType type,
            ErrorParameterKey parameter1,
            ErrorParameterKey parameter2,
            ErrorParameterKey parameter3,
            ErrorParameterKey parameter4,
            ErrorParameterKey parameter5)
            : base(errorCode, name, type, parameter1, parameter2, parameter3, parameter4, parameter5)
        {
        }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5)
        {
            return new CymeVikError(this, parameter1, parameter2, parameter3, parameter4, parameter5);
        }
    }

    public class ErrorDefinition<T1, T2, T3, T4, T5, T6> : ErrorDefinition
    {
        public ErrorDefinition(
            int errorCode,
            string name,
            ErrorType type,
            ErrorParameterKey parameter1,
            ErrorParameterKey parameter2,
            ErrorParameterKey parameter3,
            ErrorParameterKey parameter4,
            ErrorParameterKey parameter5,
            ErrorParameterKey parameter6)
            : base(errorCode, name, type, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6)
        {
        }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6)
        {
            return new CymeVikError(this, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6);
        }
    }

    public class ErrorDefinition<T1, T2, T3, T4, T5, T6, T7> : ErrorDefinition
    {
        public ErrorDefinition(
            int errorCode,
            string name,
            ErrorType type,
            ErrorParameterKey parameter1,
            ErrorParameterKey parameter2,
            ErrorParameterKey parameter3,
            ErrorParameterKey parameter4,
            ErrorParameterKey parameter5,
            ErrorParameterKey parameter6,
            ErrorParameterKey parameter7)
            : base(errorCode, name, type, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7)
        {
        }

        /// <summary>
        /// All seven values are passed by position. CymeVikError also keeps the full array as
        /// ParameterValues, which the converters index directly, so a value's position matters even
        /// where no key names it.
        /// </summary>
        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6, T7 parameter7)
        {
            return new CymeVikError(this, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7);
        }
    }
}
