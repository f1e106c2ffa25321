/*
 * Hands out temporary negative ids to entities that are not yet saved, and tells such ids apart
 * from persisted ones. An id of 0 means "no id yet" and gets the next lower number. Other ids are
 * returned unchanged. Ids of 100 and above count as persisted.
 */
using System.Threading;

namespace CymeVik.Common.Core.Entities
{
    public static class EntityIdManager
    {
        private static int _nextEntityId = -1;
        private const int FirstRealEntityId = 100;

        public static int GetNextIdIfNecessary(int currentId)
        {
            if (currentId != 0)
            {
                return currentId;
            }

            // The counter starts at -1, so the first call returns -2, then -3, and so on, even
            // when calls come from several threads.
            int retval = Interlocked.Decrement(ref _nextEntityId);
            // A non-negative value appears only after the counter wraps past int.MinValue. Under
            // the lock the counter is reset to zero, that zero is returned, and the counter is
            // left at -1.
            if (retval >= 0)
            {
                lock (typeof(EntityIdManager))
                {
                    // Now that we've locked the thread, check if it has changed since we were employing interlock.
                    if (_nextEntityId >= 0)
                    {
                        _nextEntityId = 0;
                    }

                    retval = _nextEntityId--;
                }
            }
            
            return retval;
        }

        /// <summary>
        /// Negative ids and ids from 0 to 99 all count as not persisted.
        /// </summary>
        public static bool IsIdForPersistedEntity(int entityId)
        {
            return entityId >= FirstRealEntityId;
        }

        public static bool IsIdForPersistedEntity(int? entityId)
        {
            return entityId.HasValue && (entityId.Value >= FirstRealEntityId);
        }
    }
}
