using System;
using System.ComponentModel;
using System.Web.Script.Serialization;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Core
{
    /// <summary>
    /// The <see cref="EncryptedValue{T}" /> is an immutable struct that stores
    /// a value of type T in an encrypted format. The supported types are all of
    /// the primitives and each of their nullable types. The value of T can be
    /// either implicitly converted to an EncryptedValue<T> or vice/versa.
    /// </summary>
    /// <remarks>
    /// This type is used to store primitive values. For
    /// example you may want to store the value of a person's age in the
    /// database in an encrypted format instead of in the clear. To do this
    /// you could simply use EncryptedValue<int> as the type instead of int. To
    /// retrieve the actual age you just assign it back to an int.</remarks>
    [TypeConverter("CymeVik.Web.UI.Core.EncryptedValueConverter, CymeVik.Web.UI")]
    public struct EncryptedValue<T> where T : struct
    {
        #region Constructors

        /// <summary>
        /// Runs once per closed type T; the struct constraint already makes this check always pass.
        /// </summary>
        static EncryptedValue()
        {
            if (!typeof(T).IsValueType)
            {
                throw new InvalidOperationException("Only primitives (can be nullable) are allowed.");
            }
        }

        /// <summary>
        /// Value is assigned first because the encryption reads it through the property.
        /// </summary>
        public EncryptedValue(T value)
            : this()
        {
            Value = value;
            // The seed is the current user's id, so text encrypted for one user only decrypts with
            // the same user's seed.
            Encrypted = EncryptionUtils.EncryptValue(Seed.ToString(), Value.ToString());
        }

        /// <summary>
        /// Decryption uses the seed of the user current at call time, not the user who encrypted
        /// the value.
        /// </summary>
        public EncryptedValue(string encrypted)
            : this()
        {
            Encrypted = encrypted;
            string aesDecrypt = EncryptionUtils.DecryptValue(Seed.ToString(), Encrypted);
            Value = TypeConvert.ChangeType<T>(aesDecrypt);
        }

        #endregion

        /// <summary>
        /// Decrypt the passed in value and return an EncryptedValue instance.
        /// An ArgumentNullException is thrown if the type is primitive and the
        /// encryptedValue is null.
        /// </summary>
        public static EncryptedValue<T> Decrypt(string encryptedValue)
        {
            // For a non-nullable T an empty string is rejected as well as null, even though the
            // exception type names only null.
            if (!TypeUtils.IsNullable<T>() && string.IsNullOrEmpty(encryptedValue))
            {
                throw new ArgumentNullException("encryptedValue", "Null value passed for non-nullable type: " + typeof(T));
            }

            return new EncryptedValue<T>(encryptedValue);
        }

        /// <summary>
        /// Encrypt the passed in value and return an EncryptedValue instance.
        /// </summary>
        public static EncryptedValue<T0> Encrypt<T0>(T0 value) where T0 : struct
        {
            return new EncryptedValue<T0>(value);
        }

        #region Properties

        public string Encrypted { get; private set; }

        /// <summary>
        /// Only the encrypted text is serialized to script output; the plain value is kept out.
        /// </summary>
        [ScriptIgnore]
        public T Value { get; private set; }

        /// <summary>
        /// Store user specific seed value for all encyption functions.
        /// </summary>
        private int Seed
        {
            get
            {
                // Read on every encrypt and decrypt, so an authenticated user must be available
                // through the service locator at that time.
                return ServiceLocator<IAuthenticatedUserServices>.Instance.UserId;
            }
        }

        #endregion #Properties

        #region Implicit Conversions

        /// <summary>
        /// Implicitly convert a EncryptedValue{T} instance into a string.
        /// </summary>
        /// <param name="encryptedValue">The encrypted value instance.</param>
        /// <returns>The resulting string.</returns>
        public static implicit operator string(EncryptedValue<T> encryptedValue)
        {
            return encryptedValue.Encrypted;
        }

        /// <summary>
        /// Implicitly convert a EncryptedValue{T} instance into a T value.
        /// </summary>
        /// <param name="encryptedValue">The encrypted value instance.</param>
        /// <returns>The resulting T value.</returns>
        public static implicit operator T(EncryptedValue<T> encryptedValue)
        {
            return encryptedValue.Value;
        }

        /// <summary>
        /// Implicitly convert a T value into an EncryptedValue{T}.
        /// </summary>
        /// <param name="value">The T value.</param>
        /// <returns>A encrypted value instance.</returns>
        public static implicit operator EncryptedValue<T>(T value)
        {
            // Every implicit conversion from T encrypts, which needs the user seed at that point.
            return Encrypt(value);
        }

        #endregion

        public override string ToString()
        {
            return Encrypted;
        }
    }
}
