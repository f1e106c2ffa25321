using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

using CymeVik.Common.Core.Utils;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace CymeVik.Business.JSAdapters
{
	/// <summary>
	/// Sets up a collection in the format needed for the client side to interpret.  When the client calls apply(), changes
	/// made will be mapped back into the decorated collection.
	/// </summary>
	/// <typeparam name="TAdapter">Adapter class that is used</typeparam>
	/// <typeparam name="TOriginal">Class that the Adapter wraps</typeparam>
	public class JSCollectionAdapter<TAdapter, TOriginal> : JSCollectionAdapterBase
		where TAdapter : IJSEntityAdapter<TOriginal>
	{
		#region Constructors

		/// <summary>
		/// Each original entity is wrapped in a new adapter. The original list is kept so that
		/// apply() can write changes back to it later.
		/// </summary>
		public JSCollectionAdapter(IList<TOriginal> originalList)
		{
			foreach (TOriginal entry in originalList)
			{
				TAdapter adapter = ReflectionUtils.CreateObject<TAdapter>();
				adapter.Entity = entry;

				this.List.Add(adapter);
			}

			this.OriginalList = originalList;

			this.NewEntities = new List<DynamicObject>();
			this.RemovedEntities = new List<TAdapter>();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Keep a reference to all the entities that were removed through method calls on the 
		/// client side.
		/// </summary>
		internal List<TAdapter> RemovedEntities {get;set;}

		/// <summary>
		/// Keep a reference to all the entities that were added through method calls on the 
		/// client side.
		/// </summary>
		internal List<DynamicObject> NewEntities { get; set; }

		/// <summary>
		/// The list that we need to apply any modifications to
		/// </summary>
		private IList<TOriginal> OriginalList { get; set; }

		#endregion

		/// <summary>
		/// Anything added from script counts as new. A value that is not a DynamicObject fails this
		/// cast before it is added.
		/// </summary>
		public override int Add(object value)
		{
			NewEntities.Add((DynamicObject)value);

			return base.Add(value);
		}

		/// <summary>
		/// Existing adapters are applied first, then new objects are added, then removed entities
		/// are taken out of the original list. The new and removed lists are cleared afterwards,
		/// so running apply() again does not repeat these changes.
		/// </summary>
		public override void apply()
		{
			// Apply all existing objects
			foreach (var obj in this)
			{
				// New objects that are not adapters, and null slots, are skipped here; new objects
				// are handled by the loop that follows.
				if (obj is TAdapter)
				{
					TAdapter adapterObject = (TAdapter)obj;
					adapterObject.Apply();
				}
			}

			// Add new objects
			foreach (DynamicObject dynObj in NewEntities)
			{
				this.AddObjectToOriginalList(dynObj);
			}

			// Remove old objects
			foreach (TAdapter adapter in RemovedEntities)
			{
				OriginalList.Remove(adapter.Entity);
			}

			NewEntities.Clear();
			RemovedEntities.Clear();
		}			
		
		protected override object SetAt(int index, object value)
		{
			// Setting beyond the end first pads the list with nulls, so existing is null for a
			// slot that was just created.
			this.EnsureSize(index);

			// Replacing a new object only discards it from the new list. Replacing an original
			// adapter queues its entity for removal from the original list.
			object existing = this.List[index];
			if (existing is DynamicObject && NewEntities.Contains((DynamicObject)existing))
			{
				// if we are reupdating a new entity, then remove it.
				NewEntities.Remove((DynamicObject)existing);
			}
			else if (existing is TAdapter)
			{
				RemovedEntities.Add((TAdapter)existing);
			}

			// The value stored in the slot is always tracked as new, so it must be a DynamicObject
			// or null.
			NewEntities.Add((DynamicObject)value);

			return base.SetAt(index, value);
		}

		private void AddObjectToOriginalList(DynamicObject value)
		{
			// Null entries come from padded slots or from nulls set by script, and they are never
			// added to the original list.
			if (value == null)
			{
				return;
			}

			TAdapter adapter = ReflectionUtils.CreateObject<TAdapter>();
			adapter.Entity = ReflectionUtils.CreateObject<TOriginal>();

			// Dynamic members are first copied onto matching public adapter properties by name;
			// members with no matching property are ignored.
			foreach (string memberName in value.GetDynamicMemberNames())
			{
				object val = GetDynamicMember(value, memberName);
				PropertyInfo prop = adapter.GetType().GetProperty(memberName);
				if (prop != null)
				{
					prop.SetValue(adapter, val);
				}
			}

			ReflectionUtils.CopyProperties(value, adapter);
			
			// Apply on the adapter pushes the copied values into the new entity before the entity
			// joins the original list.
			adapter.Apply();

			this.OriginalList.Add(adapter.Entity);
		}

		private static object GetDynamicMember(object obj, string memberName)
		{
			// This reads a dynamic member by name at run time, the same way the C# dynamic binder
			// would.
			var binder = Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, memberName, obj.GetType(),
				new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
			var callsite = CallSite<Func<CallSite, object, object>>.Create(binder);
			return callsite.Target(callsite, obj);
		}
	}
}
