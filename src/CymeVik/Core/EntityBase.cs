/*
 * Gives each entity its own list, marked DeletedObjectCollection, that callers fill through the
 * getter; the list reference never changes.
 */
using CymeVik.Data.Dao.DataSetPersist.Core;

namespace CymeVik.Core
{
    public class EntityBase
    {
        [DeletedObjectCollection]
        public System.Collections.IList DeletedObjects
        {
            get
            {
                return _deletedObjects;
            }
        }

        readonly System.Collections.IList _deletedObjects = new System.Collections.ArrayList();
    }
}
