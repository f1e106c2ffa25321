/*
 * Marks a property as a relationship, at most once per property; ClassType stays null unless set.
 */
namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RelationshipAttribute : Attribute
    {
        public Type ClassType { get; set; }
        public RelationshipAttribute() { }
    }
}
