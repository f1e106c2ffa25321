/*
 * Base for persisted entities that raise change-notification events. Derived setters call
 * OnPropertyChanging before a change and OnPropertyChanged after it. The latter also flags the
 * entity as modified.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;

namespace CymeVik.Business.Core
{
    /// <summary>
    /// Super-type for Linqified DAO entities and business entities
    /// </summary>
    [Serializable]
    public abstract class PersistenceBase : INotifyPropertyChanging, INotifyPropertyChanged
    {
        protected static readonly Binary DefaultRowVersion = new Binary(new byte[1]);

        public bool IsModified { get; internal set; }

        public abstract Type GetEntityType();

        /// <summary>
        /// NonSerialized on the event backing fields keeps subscribers out of the serialized
        /// entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        [field: NonSerialized]
        public event PropertyChangingEventHandler PropertyChanging;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The flag is set even when nobody is subscribed; nothing here resets it, and only
            // this assembly can set it through the internal setter.
            IsModified = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnPropertyChanging(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }
}
