/*
 * Wraps a list of original entities in adapter objects for script use and records which items are
 * added or replaced, writing those changes back only when apply runs. Add and index assignment
 * record dynamic objects in NewEntities, and overwriting a wrapped original queues it in
 * RemovedEntities. apply applies wrapped adapters, appends new entities, removes queued ones, then
 * clears both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;
using System.Dynamic;
using Microsoft.CSharp;
using System.Reflection;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace CymeVik.Business.JSAdapters
{
	public class JSCollectionAdapter<TAdapter, TOriginal> : JSCollectionAdapterBase where TAdapter : IJSEntityAdapter<TOriginal>
	{
		internal List<TAdapter> RemovedEntities
		{
			get;
			set;
		}

		internal List<DynamicObject> NewEntities
		{
			get;
			set;
		}

		private IList<TOriginal> OriginalList
		{
			get;
			set;
		}

		public JSCollectionAdapter(IList<TOriginal> originalList)
		{
			foreach (TOriginal item in originalList)
			{
				TAdapter newItem = ReflectionUtils.CreateObject<TAdapter>();
				newItem.Entity = item;
				// Uses List directly instead of Add, so existing items are not recorded as new.
				List.Add(newItem);
			}

			OriginalList = originalList;
			NewEntities = new List<DynamicObject>();
			RemovedEntities = new List<TAdapter>();
		}

		#region ListAdapter overrides

		public override int Add(object value)
		{
			NewEntities.Add((DynamicObject)value);
			return base.Add(value);
		}

		#endregion

		public override void apply()
		{
			foreach(var item in this)
			{
				if (item is TAdapter)
				{
					((TAdapter)item).Apply();
				}
			}
			foreach (DynamicObject newEntity in NewEntities)
			{
				AddObjectToOriginalList(newEntity);
			}
			foreach (TAdapter deletedEntity in RemovedEntities)
			{
				OriginalList.Remove(deletedEntity.Entity);
			}
			NewEntities.Clear();
			RemovedEntities.Clear();
		}

		protected override object SetAt(int index, object value)
		{
			EnsureSize(index);
			// Put this value into the NewEntities list
			object originalItemEntry = List[index];
			// A replaced object that was never applied is simply dropped from NewEntities; a
			// replaced wrapped original is queued for removal on apply.
			if (originalItemEntry is DynamicObject && NewEntities.Contains((DynamicObject)originalItemEntry))
			{
				NewEntities.Remove((DynamicObject)originalItemEntry);
			}
			else if (originalItemEntry is TAdapter)
			{
				RemovedEntities.Add((TAdapter)originalItemEntry);
			}
			NewEntities.Add((DynamicObject)value);
			return base.SetAt(index, value);
		}

		private void AddObjectToOriginalList(DynamicObject value)
		{
			if (value == null)
			{
				// Integrity check
				return;
			}
			TAdapter newItem = ReflectionUtils.CreateObject<TAdapter>();
			newItem.Entity = ReflectionUtils.CreateObject<TOriginal>();

			foreach(string memberName in value.GetDynamicMemberNames())
			{
				// Get the dynamic member that has the same name as adaptee
				var memberValue = GetDynamicMember(value, memberName);

				// Get the member info of the enity to budle with memberName
				var pInfo = newItem.GetType().GetProperty(memberName);

				// Add it to the entity
				if (pInfo != null)
				{
					// Only members matching a public property of the adapter are copied; other
					// dynamic members are ignored here.
					pInfo.SetValue(newItem, memberValue);
				}
			}
			// Override any dynamic properties passed in 'value'
			ReflectionUtils.CopyProperties<DynamicObject, TAdapter>(value, newItem, false);

			// Apply pushes the adapter's values into the fresh entity before it is appended to the
			// original list.
			newItem.Apply();
			OriginalList.Add(newItem.Entity);
		}

		private static object GetDynamicMember(object obj, string memberName)
		{
			// Resolves the member through the C# runtime binder, as a dynamic member access would,
			// so members supplied by the DynamicObject itself are read.
			var binder = Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, memberName, obj.GetType(), new[] {CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)});
			var binderCallSite = CallSite<Func<CallSite, object, object>>.Create(binder);
			return binderCallSite.Target(binderCallSite, obj);
		}
	}
}
