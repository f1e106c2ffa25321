using System.Collections.Generic;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Metadata;
using CymeVik.Business.Metadata.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// Models an OutputIntervalGroup entity in the CymeVik system.
	/// </summary>
	public partial class OutputIntervalGroup : PersistenceBase
	{
		#region Properties

		/// <summary>
		/// Gets the outputintervalgroupname.
		/// </summary>
		/// <value>The outputintervalgroupname.</value>
		public string OutputIntervalGroupName {
			get { return IntervalGroupName; }
		}

		/// <summary>
		/// Gets the output interval list.
		/// </summary>
		/// <value>The readonly output interval list.</value>
		/// <remarks>Note: Not safe for Visual Studio intellisense, auto-complete and quick info.</remarks>
		public ICymeVikList<OutputInterval> ReadOnlyOutputIntervalList {
			get { return OutputIntervalList; }
		}

		/// <summary>
		/// Gets the output interval group interval list.
		/// </summary>
		/// <value>The readonly output interval group interval list.</value>
		/// <remarks>Note: Not safe for Visual Studio intellisense, auto-complete and quick info.</remarks>
		public ICymeVikList<OutputIntervalGroupInterval> ReadOnlyOutputIntervalGroupIntervalList {
			get { return OutputIntervalGroupIntervalList; }
		}

		#endregion

		#region Clone

		/// <summary>
		/// Recursive Clone. All members cloned, including lists of child entities. This entity is unmodified by extracting its clone.
		/// </summary>
		/// <returns>Exact copy of this object.</returns>
		public OutputIntervalGroup Clone () 
		{
			return Clone(new CymeVikEntityCloneState ());
		}

		internal OutputIntervalGroup Clone (CymeVikEntityCloneState state) 
		{
			// The incoming flag is saved and restored on exit so a nested clone of a child entity
			// does not leak its setting to the caller's later work.
			var originalHasCloneOriginalIdValue = state.HasCloneOriginalIdValue;
			state.HasCloneOriginalIdValue = OutputIntervalGroupId != 0;
			// A group already cloned in this pass is returned as is, so cycles or shared
			// references between entities end with one copy each rather than endless recursion.
			if (state.CopiedEntities.TryGetValue(this, out var copiedEntity))
			{
				state.HasCloneOriginalIdValue = originalHasCloneOriginalIdValue;
				return copiedEntity as OutputIntervalGroup;
			}

			var clone = new OutputIntervalGroup() {
				IntervalGroupName = IntervalGroupName,
				OutputIntervalGroupId = OutputIntervalGroupId,
				ProjectId = ProjectId,
				ProjectModifiedDate = ProjectModifiedDate,
				GlobalId = GlobalId,
			};
			// The clone is registered before its children are cloned, so a child that leads back
			// to this group finds the copy instead of starting a new one.
			state.CopiedEntities.Add (this, clone);

			foreach (var outputinterval in OutputIntervalList) 
			{
				var outputIntervalClone = outputinterval.Clone (state);
                clone.OutputIntervalList.Add (outputIntervalClone);
           }
			
			foreach (var outputintervalgroupinterval in OutputIntervalGroupIntervalList) 
			{
				var outputIntervalGroupIntervalClone = outputintervalgroupinterval.Clone (state);
                clone.OutputIntervalGroupIntervalList.Add (outputIntervalGroupIntervalClone);
           }
			
			// Runs after both child lists are filled, so the modified state of the source can be
			// applied to complete lists.
			UpdateModifiedEntities(this, clone, state);
			
			state.HasCloneOriginalIdValue = originalHasCloneOriginalIdValue;
			return clone;
		}

		internal override void UpdateModifiedListEntity (PersistenceBase entity, PersistenceBase entityClone, CymeVikEntityCloneState state) 
		{
			var exceptionEntities = new List<PersistenceBase>();
			var clone = entityClone as OutputIntervalGroup;

			// Each child list in the clone receives the deleted entities of its source list, so
			// pending deletes carry over to the copy.
			UpdateListEntity (OutputIntervalList, clone.OutputIntervalList, clone.OutputIntervalList.DeletedEntities, state, exceptionEntities);
			UpdateListEntity (OutputIntervalGroupIntervalList, clone.OutputIntervalGroupIntervalList, clone.OutputIntervalGroupIntervalList.DeletedEntities, state, exceptionEntities);
		}

		#endregion
	}
}
