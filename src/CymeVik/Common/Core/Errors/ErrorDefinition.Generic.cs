namespace CymeVik.Common.Core.Errors
{
    /// <summary>
    /// Typed wrapper over ErrorDefinition: the one parameter key given here names the single
    /// argument that ToError accepts, so the type of the value supplied is fixed when the
    /// definition is declared.
    /// </summary>
    public class ErrorDefinition<T1> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1) : base(errorCode, name, type, new[] { parameter1 }) { }

        /// <summary>
        /// Values are boxed into an object array in declaration order; position N pairs with the
        /// Nth parameter key passed to the base constructor.
        /// </summary>
        public CymeVikError ToError(T1 parameter) => new CymeVikError(this, new object[] { parameter });
    }

    /// <summary>
    /// Same pattern for two parameters; ToError must pass values in the same order as the keys in
    /// the constructor.
    /// </summary>
    public class ErrorDefinition<T1, T2> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1, ErrorParameterKey parameter2) : base(errorCode, name, type, new[] { parameter1, parameter2 }) { }

        public CymeVikError ToError(T1 parameter1, T2 parameter2) => new CymeVikError(this, new object[] { parameter1, parameter2 });
    }

    /// <summary>
    /// Three-parameter variant; keys and ToError arguments line up by position.
    /// </summary>
    public class ErrorDefinition<T1, T2, T3> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1, ErrorParameterKey parameter2, ErrorParameterKey parameter3) : base(errorCode, name, type, new[] { parameter1, parameter2, parameter3 }) { }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3) => new CymeVikError(this, new object[] { parameter1, parameter2, parameter3 });
    }

    /// <summary>
    /// Four-parameter variant; keys and ToError arguments line up by position.
    /// The last two arguments may be left out (as callers do with the ancestors of the Entity
    /// errors); they are passed on as their default, null for reference types.
    /// </summary>
    public class ErrorDefinition<T1, T2, T3, T4> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1, ErrorParameterKey parameter2, ErrorParameterKey parameter3, ErrorParameterKey parameter4) : base(errorCode, name, type, new[] { parameter1, parameter2, parameter3, parameter4 }) { }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3 = default, T4 parameter4 = default)
            => new CymeVikError(this, new object[] { parameter1, parameter2, parameter3, parameter4 });
    }

    /// <summary>
    /// Five-parameter variant; keys and ToError arguments line up by position.
    /// The last two arguments may be left out (as callers do with the ancestors of the Entity
    /// errors); they are passed on as their default, null for reference types.
    /// </summary>
    public class ErrorDefinition<T1, T2, T3, T4, T5> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1, ErrorParameterKey parameter2, ErrorParameterKey parameter3, ErrorParameterKey parameter4, ErrorParameterKey parameter5) : base(errorCode, name, type, new[] { parameter1, parameter2, parameter3, parameter4, parameter5 }) { }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4 = default, T5 parameter5 = default)
            => new CymeVikError(this, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5 });
    }

    /// <summary>
    /// Six-parameter variant; keys and ToError arguments line up by position.
    /// The last two arguments may be left out (as callers do with the ancestors of the Entity
    /// errors); they are passed on as their default, null for reference types.
    /// </summary>
    public class ErrorDefinition<T1, T2, T3, T4, T5, T6> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1, ErrorParameterKey parameter2, ErrorParameterKey parameter3, ErrorParameterKey parameter4, ErrorParameterKey parameter5, ErrorParameterKey parameter6) : base(errorCode, name, type, new[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6 }) { }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5 = default, T6 parameter6 = default)
            => new CymeVikError(this, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6 });
    }

    /// <summary>
    /// Seven-parameter variant, the largest arity here; a definition needing more parameters needs
    /// a new generic class.
    /// </summary>
    public class ErrorDefinition<T1, T2, T3, T4, T5, T6, T7> : ErrorDefinition
    {
        public ErrorDefinition(int errorCode, string name, ErrorType type, ErrorParameterKey parameter1, ErrorParameterKey parameter2, ErrorParameterKey parameter3, ErrorParameterKey parameter4, ErrorParameterKey parameter5, ErrorParameterKey parameter6, ErrorParameterKey parameter7) :
        base(errorCode, name, type, new[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7 }) { }

        public CymeVikError ToError(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6, T7 parameter7)
            => new CymeVikError(this, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7 });
    }
}
