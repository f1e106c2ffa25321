/*
 * A marker attribute with no data; without AttributeUsage it may be applied to any target.
 */
namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    using System;

    public class DeletedObjectCollectionAttribute : Attribute
    {
        public DeletedObjectCollectionAttribute() { }
    }
}
