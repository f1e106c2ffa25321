/*
 * Base types for type-safe enumerations. Each instance registers itself at construction in a
 * process-wide table keyed by runtime type and id, so an int can later be turned back into its
 * instance. Registrations and lookups go through a reader-writer lock. SubjectIntervalStatus is a
 * separate fixed set of statuses with a number and display text; it does not derive from the base
 * class and is not registered.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CymeVik.Common.Core.Enums
{
    public abstract class TypeSafeEnumBase : IEquatable<TypeSafeEnumBase>
    {
        private readonly int _id;
        private readonly string _name;

        public int Id => _id;
        public string Name => _name;

        public static explicit operator int(TypeSafeEnumBase enumValue) => enumValue._id;

        /// <summary>
        /// Equality and hashing use only the Id, so two values of different derived types with the
        /// same Id compare equal.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as TypeSafeEnumBase);

        public override int GetHashCode() => _id;

        public override string ToString() => _name;

        public bool Equals(TypeSafeEnumBase other) => (object)other != null && Id == other.Id;

        protected TypeSafeEnumBase(int id, string name)
        {
            _id = id;
            _name = name;
            // Registration happens in the base constructor, so every derived instance is recorded
            // under its runtime type as soon as it is created.
            TypeSafeEnumFactory.AddType(this);
        }
    }

    public abstract class TypeSafeEnumBase<T> : TypeSafeEnumBase where T : TypeSafeEnumBase
    {
        public static explicit operator TypeSafeEnumBase<T>(int id)
        {
            // Forces T's static constructor to run, so its static instances exist and are
            // registered before the lookup. Without this, a first conversion could find an empty
            // table.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
            // Find returns null for an unknown id, and the cast passes that null on to the caller.
            // The lookup uses typeof(T), so it finds only values whose runtime type is exactly T.
            return (TypeSafeEnumBase<T>)TypeSafeEnumFactory.Find(typeof(T), id);
        }

        protected TypeSafeEnumBase(int id, string name) : base(id, name) { }
    }

    internal static class TypeSafeEnumFactory
    {
        /// <summary>
        /// Writers take the exclusive lock and readers take the shared one, so concurrent lookups
        /// do not block each other.
        /// </summary>
        private static readonly ReaderWriterLockSlim ProjectsLock = new ReaderWriterLockSlim();
        private static readonly IDictionary<Type, IDictionary<int, TypeSafeEnumBase>> Types = new Dictionary<Type, IDictionary<int, TypeSafeEnumBase>>();

        public static void AddType(TypeSafeEnumBase enumValue)
        {
            var type = enumValue.GetType();
            ProjectsLock.EnterWriteLock();
            try
            {
                IDictionary<int, TypeSafeEnumBase> typeDictionary;
                if (!Types.TryGetValue(type, out typeDictionary))
                {
                    typeDictionary = new Dictionary<int, TypeSafeEnumBase>();
                    Types[type] = typeDictionary;
                }

                // Dictionary.Add throws ArgumentException if this type already has a value with
                // the same Id, so ids must be unique within each type.
                typeDictionary.Add(enumValue.Id, enumValue);
            }
            finally
            {
                ProjectsLock.ExitWriteLock();
            }
        }

        public static TypeSafeEnumBase Find(Type type, int id)
        {
            ProjectsLock.EnterReadLock();
            try
            {
                IDictionary<int, TypeSafeEnumBase> typeDictionary;
                TypeSafeEnumBase enumValue;
                if (Types.TryGetValue(type, out typeDictionary) && typeDictionary.TryGetValue(id, out enumValue)) return enumValue;
                return null;
            }
            finally
            {
                ProjectsLock.ExitReadLock();
            }
        }
    }

    public sealed class SubjectIntervalStatus
    {
        /// <summary>
        /// Number returns the integer given here and ToString returns the text. For example,
        /// NonInterval gives 9 and "N/A".
        /// </summary>
        public static readonly SubjectIntervalStatus Unknown = new SubjectIntervalStatus(0, "Unknown");
        public static readonly SubjectIntervalStatus EncounterOccurred = new SubjectIntervalStatus(1, "Encounter Occurred");
        public static readonly SubjectIntervalStatus EncounterDue = new SubjectIntervalStatus(2, "Encounter Due");
        public static readonly SubjectIntervalStatus EncounterMissed = new SubjectIntervalStatus(3, "Encounter Missed");
        public static readonly SubjectIntervalStatus EncounterNotDue = new SubjectIntervalStatus(4, "Not Due");
        public static readonly SubjectIntervalStatus Deceased = new SubjectIntervalStatus(5, "Deceased");
        public static readonly SubjectIntervalStatus Discontinued = new SubjectIntervalStatus(6, "Discontinued");
        public static readonly SubjectIntervalStatus Passed = new SubjectIntervalStatus(7, "Passed");
        public static readonly SubjectIntervalStatus Failed = new SubjectIntervalStatus(8, "Failed");
        public static readonly SubjectIntervalStatus NonInterval = new SubjectIntervalStatus(9, "N/A");

        private readonly int _statusNumber;
        private readonly string _statusText;

        public int Number => _statusNumber;

        private SubjectIntervalStatus(int statusNumber, string statusText)
        {
            _statusNumber = statusNumber;
            _statusText = statusText;
        }

        public override string ToString() => _statusText;
    }
}
