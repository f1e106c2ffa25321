/*
 * Marks a property as a primary key, once per property and inherited by overrides; AutoAssignKey
 * is false unless set.
 */
namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PrimaryKeyAttribute : Attribute
    {
        public Boolean AutoAssignKey { get; set; }
        public PrimaryKeyAttribute() { }
    }
}
