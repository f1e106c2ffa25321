/*
 * Base for persisted entities. Property setters call OnPropertyChanging before a change and
 * OnPropertyChanged after it, and the latter sets IsModified, which callers can read to tell that
 * an entity has unsaved edits.
 */
using System;
using System.ComponentModel;

namespace CymeVik.Business.Core
{
	[Serializable]
	public abstract class PersistenceBase : INotifyPropertyChanging, INotifyPropertyChanged
	{
		public abstract Type GetEntityType();
		public bool IsModified { get; protected set; }

		/// <summary>
		/// Handlers are excluded from serialization, so a deserialized entity starts with no
		/// subscribers.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnPropertyChanged(string propertyName)
		{
			IsModified = true;
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		[field: NonSerialized]
		public event PropertyChangingEventHandler PropertyChanging;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnPropertyChanging(string propertyName)
		{
			if (PropertyChanging != null)
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
	}
}
