/*
 * Application exception that carries an error code, a validation message and an optional error
 * object, each filled by only some of the constructors. Constructors that take no code set
 * ErrorCode to Unhandled. Error is set only by the CymeVikError overload, and the
 * ExceptionErrorType overloads keep just the message and inner exception. GetExtendedMessage
 * returns null here; subclasses may override it to add more text.
 */
using System;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Exceptions
{
    public class CymeVikException : Exception
    {
        private readonly CymeVikErrorCodes _errorCode;
        private readonly ValidationMessage _validationMessage;
        private readonly CymeVikError _error;

        public CymeVikErrorCodes ErrorCode
        {
            get { return _errorCode; }
        }

        public ValidationMessage ValidationMessage
        {
            get { return _validationMessage; }
        }

        public CymeVikError Error
        {
            get { return _error; }
        }

        /// <summary>
        /// The message uses the code's enum name, while the validation key uses its numeric value;
        /// a code whose value is 5 gives the key "CymeVikErrorCode.5".
        /// </summary>
        public CymeVikException( CymeVikErrorCodes errorCode ) : base("CymeVik Error Code: " + errorCode)
        {
            _validationMessage = new ValidationMessage("CymeVikErrorCode." + (int)errorCode);
            _errorCode = errorCode;
        }

        public CymeVikException(string message, ValidationMessage error) : base(message)
        {
            _validationMessage = error;
            _errorCode = CymeVikErrorCodes.Unhandled;
        }

        public CymeVikException(string message, Exception ex, ValidationMessage error) : base(message, ex)
        {
            _validationMessage = error;
            _errorCode = CymeVikErrorCodes.Unhandled;
        }

        public CymeVikException(string message, Exception ex, CymeVikErrorCodes errorCode, ValidationMessage error) : base(message, ex)
        {
            _validationMessage = error;
            _errorCode = errorCode;
        }

        /// <summary>
        /// Passes a null inner exception to the three-argument overload.
        /// </summary>
        public CymeVikException(ExceptionErrorType errorType, string message) : this(errorType, message, null)
        {
        }

        public CymeVikException(ExceptionErrorType errorType, string message, Exception ex) : base(message, ex)
        {
            _errorCode = CymeVikErrorCodes.Unhandled;
        }

        /// <summary>
        /// The validation message and the inner exception may be left out.
        /// </summary>
        public CymeVikException(string message, CymeVikError error, ValidationMessage validationMessage = null, Exception ex = null) : base(message, ex)
        {
            _error = error;
            _validationMessage = validationMessage;
            _errorCode = CymeVikErrorCodes.Unhandled;
        }

        public virtual string GetExtendedMessage()
        {
            return null;
        }
    }
}
