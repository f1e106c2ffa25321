/*
 * Wraps one row of an IntervalDataSet as an editable interval definition: almost every property
 * reads or writes a column of that row through DataSetUtils. Changes to the unit and count columns
 * recompute the matching second-based columns. The interval and screening expressions are parsed
 * lazily from their stored text into VariableExpression objects and cached, along with
 * consolidated forms. ResetExpressionAliasTables turns the consolidated forms into executable text
 * and alias rows. AlignValues brings the type, range, subject-entry and variable-setting values
 * into line with each other. The editing constructor first rewrites stored expressions whose alias
 * rows carry a newer alias.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CymeVik.Business.Intervals;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
	/// <summary>
	/// Almost every piece of state lives in _thisRow, the DataSet's alias tables, the variable
	/// group set or the three public lists. The private fields only cache parsed expressions and
	/// the alias provider.
	/// </summary>
	public sealed class Interval : IInterval
	{
		/// <summary>
		/// Kept only to build the VariableAliasProvider on first use.
		/// </summary>
		private readonly int _customerId;
		/// <summary>
		/// Handed to every column setter along with the LastUpdateUserId column, and to the alias
		/// provider; it can be replaced later through UserId.
		/// </summary>
		private int _userId;
		/// <summary>
		/// The single interval row that every column-backed property reads and writes. It is row 0
		/// of the table for an existing interval, or a fresh row for a new one.
		/// </summary>
		private readonly IntervalDataSet.IntervalRow _thisRow;
		private readonly IntervalVariableGroupSet _intervalVariableGroupSet;
		private VariableAliasProvider _variableAliasProvider;
		/// <summary>
		/// Cache of IntervalExpression.Consolidate(); it is rebuilt on the next read after the
		/// IntervalExpression setter clears it.
		/// </summary>
		private VariableExpression _consolidatedExpression;
		private VariableExpression _consolidatedScreeningExpression;
		/// <summary>
		/// Parsed form of the stored Expression and UserDefinedFunctions columns. It stays null
		/// until first read or assignment.
		/// </summary>
		private VariableExpression _intervalExpression;
		private VariableExpression _screeningExpression;
		/// <summary>
		/// For an existing interval, the constructor replaces these initial empty lists with the
		/// caller's lists, so edits go straight into the caller's collections.
		/// </summary>
		public IList<IntervalCustomEntityDefinition> ReconciliationList { get; } = new List<IntervalCustomEntityDefinition>();
		public IList<IntervalVariableSetting> IntervalVariableSettings { get; } = new List<IntervalVariableSetting>();
		/// <summary>
		/// Ids passed to DeleteVariableSetting, in call order. They can include the negative ids
		/// handed out by AddVariableSetting to settings that were never saved.
		/// </summary>
		public IList<int> IntervalVariableSettingsDeleted { get; } = new List<int>();

		public IntervalDataSet DataSet { get; }

		/// <summary>
		/// Stored as the enum's name in the FromBaselineTimeUnit string column and converted back
		/// on read. Setting it goes through that column's setter, so SecondsFromBaseline is
		/// recomputed.
		/// </summary>
		public IntervalTimeUnit TargetTimeUnit
		{
			get { return TypeConvert.ChangeType<IntervalTimeUnit>( FromBaselineTimeUnit ); }
			set { FromBaselineTimeUnit = value.ToString();  }
		}

		/// <summary>
		/// The same string storage is used for the before and after ranges; a change recomputes
		/// both MaxSeconds columns.
		/// </summary>
		public IntervalTimeUnit RangeTimeUnit
		{
			get { return TypeConvert.ChangeType<IntervalTimeUnit>( MaxBeforeAfterTimeUnit ); }
			set { MaxBeforeAfterTimeUnit = value.ToString(); }
		}

		public int RangeAfter
		{
			get { return MaxTimeUnitsAfterInterval; }
			set { MaxTimeUnitsAfterInterval = value; }
		}

		public int RangeBefore
		{
			get { return MaxTimeUnitsBeforeInterval; }
			set { MaxTimeUnitsBeforeInterval = value; }
		}

		/// <summary>
		/// Target, RangeBefore and RangeAfter are plain aliases of the time-unit count columns.
		/// Writing them runs the same second recalculation as the underlying properties.
		/// </summary>
		public int Target
		{
			get { return TimeUnitsFromBaseline; }
			set { TimeUnitsFromBaseline = value; }
		}

		#region Constructor(s)

		/// <summary>
		/// Builds a new interval in its own fresh IntervalDataSet. The new row is filled with
		/// defaults before it is added to the table, so it ends in the Added state and IsInsert is
		/// true.
		/// </summary>
		public Interval( int userId, int customerId, int projectId )
		{
			_customerId = customerId;
			_userId = userId;
			DataSet = new IntervalDataSet();

			_thisRow = DataSet.Interval.NewIntervalRow();
			_thisRow.LastUpdateUserId = userId;
			// The group set is created with interval id -1, matching the IntervalId assigned just
			// below.
			_intervalVariableGroupSet = new IntervalVariableGroupSet( userId, -1 );

			IntervalId = -1;
			ProjectId = projectId;
			IntervalName = string.Empty;
			IsActive = true;
			IsBaseline = false;
			DisplayOrder = 0;
			Closable = false;
			Lockable = false;
			// The counts are assigned before the two unit properties. When the unit setters run,
			// the second-based columns are computed from these final counts.
			Target = 1;
			RangeBefore = 15;
			RangeAfter = 15;
			DeterminesScreeningStatus = false;
			// Starts as a follow-up interval; AlignValues recomputes the usage type for fixed
			// intervals from the sign of Target.
			IntervalUsageTypeId = (int?)IntervalUsageType.FollowUpInterval;
			TargetTimeUnit = IntervalTimeUnit.Months;
			RangeTimeUnit = IntervalTimeUnit.Days;
			IntervalType = IntervalType.Fixed;
			HistoryTrackingType = HistoryTrackingType.None;
			// Null create and edit rules are kept as null, not as Never. AlignValues and the
			// notification check both treat null as not allowing subjects to create.
			EncounterSubjectCreateRule = null;
			EncounterSubjectCreateDays = 15;
			EncounterSubjectEditRule = null;
			EncounterSubjectEditHours = 24;
			EncounterSubjectViewRule = SubjectEncounterRule.Always;
			EncounterSubjectViewHours = 168;
			SendEncounterDueNotifications = true;

			// Adding the row last means every default above is part of the row's current values
			// when it is first inserted.
			DataSet.Interval.AddIntervalRow( _thisRow );
		}

		// This constructor is for using an existing Interval for editing purposes.
		public Interval( int userId, int customerId, int intervalId, IntervalDataSet intervalDataSet, VariableGroupLinkDataSet.VariableGroupDataTable intervalVariableGroupTable
		               , IList<IntervalCustomEntityDefinition> reconciliationList, IList<IntervalVariableSetting> variableSettings )
		{
			_customerId = customerId;
			_userId = userId;
			// Only the first Interval row is used, so the data set must hold the row to edit at
			// index 0.
			_thisRow = intervalDataSet.Interval[0];
			DataSet = intervalDataSet;
			_intervalVariableGroupSet = new IntervalVariableGroupSet( userId, intervalId, intervalVariableGroupTable );
			ReconciliationList = reconciliationList;
			IntervalVariableSettings = variableSettings;

			// Runs after the group set and lists are in place, because rebuilding the expressions
			// needs the alias provider. It may rewrite the stored expression text when alias rows
			// report a newer alias.
			UpdateExpressionsWithOutDatedDataExportNames();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Links another interval to this custom entity. Adding an interval id that is already
		/// present throws, so each id appears at most once.
		/// </summary>
		public void AddReconciliation( int intervalId )
		{
			// SingleOrDefault would itself throw if the list already held the id twice; the
			// explicit check handles the single-duplicate case with a clearer message.
			IntervalCustomEntityDefinition existing = ReconciliationList.SingleOrDefault( i => i.IntervalId == intervalId );
			if( existing != null )
			{
				throw new Exception( string.Format( "Interval {0} is already associated with this custom entity", intervalId ) );
			}

			ReconciliationList.Add( new IntervalCustomEntityDefinition { IntervalId = intervalId } );
		}

		/// <summary>
		/// Throws when the id is not linked, so a caller cannot quietly remove something that was
		/// never added.
		/// </summary>
		public void DeleteReconciliation(int intervalId)
		{
			IntervalCustomEntityDefinition existing = ReconciliationList.SingleOrDefault( i => i.IntervalId == intervalId );
			if( existing == null )
			{
				throw new Exception( string.Format( "No Interval with Id {0} associated with this custom entity", intervalId ) );
			}

			ReconciliationList.Remove( existing );
		}

		/// <summary>
		/// Adds a setting and gives it a temporary negative id. It throws when the list already
		/// holds a setting whose VariableId or SystemVariableId equals the new setting's
		/// VariableId.
		/// </summary>
		public void AddVariableSetting( IntervalVariableSetting variableSetting )
		{
			// Ensure that there is not already a VariableSetting for this Interval+Variable combination
			IntervalVariableSetting existing = IntervalVariableSettings.SingleOrDefault( v => v.VariableId == variableSetting.VariableId || v.SystemVariableId == variableSetting.VariableId );
			if( existing != null )
			{
				throw new Exception( string.Format( "Variable {0} already has a Variable Setting record", variableSetting.VariableId ) );
			}

			// Set the new temporary IntervalVariableSetting to a negative number
			int newId = -1;
			if( IntervalVariableSettings.Count > 0 )
			{
				int existingMinimumId = IntervalVariableSettings.Min( v => v.IntervalVariableSettingId );
				// Negative ids count downward from the lowest one present; any positive minimum
				// restarts at -1. For example, ids {7, -2, -5} give -6; ids {4, 9} give -1; an
				// empty list also gives -1.
				newId = existingMinimumId > 0 ? -1 : existingMinimumId - 1;
			}
			variableSetting.IntervalVariableSettingId = newId;

			// Add it to the set
			IntervalVariableSettings.Add( variableSetting );
		}

		/// <summary>
		/// The id is recorded in IntervalVariableSettingsDeleted before the setting is removed. An
		/// unknown id throws and records nothing.
		/// </summary>
		public void DeleteVariableSetting( int intervalVariableSettingId )
		{
			IntervalVariableSetting setting = IntervalVariableSettings.SingleOrDefault( i => i.IntervalVariableSettingId == intervalVariableSettingId );
			if( setting == null )
			{
				throw new Exception( string.Format( "No Variable Setting with Id {0}", intervalVariableSettingId ) );
			}
			
			IntervalVariableSettingsDeleted.Add( intervalVariableSettingId );
			IntervalVariableSettings.Remove( setting );
		}

		/// <summary>
		/// Returns null for an unknown id.
		/// </summary>
		public IntervalVariableSetting GetVariableSetting( int variableSettingId )
		{
			return IntervalVariableSettings.SingleOrDefault( v => v.IntervalVariableSettingId == variableSettingId );
		}

		public VariableGroupLinkDataSet.VariableGroupRow AddVariableGroup( int variableGroupId, int categoryId )
		{
			return _intervalVariableGroupSet.AddVariableGroupToInterval( variableGroupId,
																		 categoryId );
		}
		
		public VariableGroupLinkDataSet.VariableGroupRow AddVariableGroup( int variableGroupId, int categoryId, int displayOrder, int rewardPoints )
		{
			return _intervalVariableGroupSet.AddVariableGroupToInterval( variableGroupId,
																		 categoryId,
			                                                             displayOrder,
			                                                             rewardPoints );
		}
	
		/// <summary>
		/// Brings interdependent values into a consistent state. The steps run in order because
		/// later ones read values that earlier ones may have just changed. It throws when a custom
		/// entity has a non-Interval variable group, or when anonymous data entry is on but
		/// subjects may not create encounters.
		/// </summary>
		public void AlignValues()
		{
			// A baseline interval is pinned to a fixed interval at zero days with no window either
			// side.
			if( IsBaseline )
			{
				IntervalType = IntervalType.Fixed;
				Target = 0;
				TargetTimeUnit = IntervalTimeUnit.Days;
				RangeBefore = 0;
				RangeAfter = 0;
			}

			// Screening status is cleared first. It is set back only for a fixed interval with a
			// negative target that has a screening expression; any other interval also loses its
			// screening expression. A baseline has target 0 after the step above, so it always
			// loses it.
			DeterminesScreeningStatus = false;
			if( TimeUnitsFromBaseline >= 0 || IntervalType != IntervalType.Fixed )
			{
				ScreeningExpression = null;
			}
			else if( TimeUnitsFromBaseline < 0 && ScreeningExpression != null )
			{
				DeterminesScreeningStatus = true;
			}

			// Detached and Deleted group rows do not count. If no live group lets subjects enter
			// data, create and edit rules that have a value are forced to Never, while null rules
			// stay null.
			if( !IntervalVariableGroupSet.DataTable.Any( g => g.RowState != DataRowState.Detached && g.RowState != DataRowState.Deleted && g.AllowSubjectsToEnterData ) )
			{
				if( EncounterSubjectCreateRule.HasValue )
				{
					if( EncounterSubjectCreateRule.Value != SubjectEncounterRule.Never )
					{
						EncounterSubjectCreateRule = SubjectEncounterRule.Never;
					}
				}

				if( EncounterSubjectEditRule.HasValue )
				{
					if( EncounterSubjectEditRule.Value != SubjectEncounterRule.Never )
					{
						EncounterSubjectEditRule = SubjectEncounterRule.Never;
					}
				}
			}

			// Clear the reward points for every variable group which is not part of a custom entity
			foreach( VariableGroupLinkDataSet.VariableGroupRow variableGroup in IntervalVariableGroupSet.DataTable )
			{
				// Deleted and Detached rows are skipped. Reading field values from a deleted row
				// would throw.
				if( variableGroup.RowState != DataRowState.Deleted && variableGroup.RowState != DataRowState.Detached )
				{
					if(IntervalType == IntervalType.CustomEntity && variableGroup.CategoryId != (int)VariableGroupCategory.Interval)
					{
						throw new Exception("Custom Entities can only have Interval Variable Groups assigned to them");
					}

					// Only added or modified rows get their reward points cleared, so unchanged
					// rows from storage are left untouched.
					if(variableGroup.RowState == DataRowState.Added || variableGroup.RowState == DataRowState.Modified)
					{
						if(variableGroup.CategoryId != (int)VariableGroupCategory.Interval)
						{
							variableGroup.RewardPoints = 0;
						}
					}
				}
			}
			// Display orders are renumbered after the group checks above, so a thrown exception
			// leaves them unchanged.
			IntervalVariableGroupSet.ResetAllVariableGroupsDisplayOrder();

			// This sees any create rule forced to Never above. With no group that accepts subject
			// data, notifications are switched off. Anonymous data entry then throws.
			if( !EncounterSubjectCreateRule.HasValue || EncounterSubjectCreateRule.Value == SubjectEncounterRule.Never )
			{
				SendEncounterDueNotifications = false;
				if(ForAnonymousDataEntry)
				{
					throw new Exception("Anonymous Data Entry cannot be enabled unless the Subject Create Rule allows subjects to create encounters");
				}
			}

			if (IntervalType == IntervalType.Fixed)
			{
				// A negative target marks the visit as before baseline, which is given the
				// Screening usage type.
				IntervalUsageType = (Target < 0 ? IntervalUsageType.Screening : IntervalUsageType.FollowUpInterval);
				IncludeInFollowupSchedule = true;
			}
			else
			{
				// Setting these through their properties recomputes SecondsFromBaseline and both
				// MaxSeconds columns as well.
				TimeUnitsFromBaseline = 0;
				MaxTimeUnitsAfterInterval = 0;
				MaxTimeUnitsBeforeInterval = 0;
			}

			// Display colours, closing, locking and history tracking are custom-entity features,
			// so every other type has them reset.
			if (IntervalType != IntervalType.CustomEntity)
			{
				Closable = false;
				Background = null;
				Foreground = null;
				HistoryTrackingType = HistoryTrackingType.None;
				Lockable = false;
			}

			// Ids are collected first and deleted after the loop. Removing items from
			// IntervalVariableSettings while the foreach enumerates it would throw.
			var deletedSettings = new List<int>();
			foreach (var setting in IntervalVariableSettings)
			{
				if (IntervalType != IntervalType.CustomEntity)
				{
					// For regular intervals, don't save variable settings for variables that are neither on interval list nor timeline display
					if (setting.DisplayInList == false && setting.DisplayOnTimeline == false)
					{
						deletedSettings.Add(setting.IntervalVariableSettingId);
						continue;
					}

					// For regular intervals, primary key and open/close settings should not be set, regardless of the settings for those variables
					setting.PrimaryKey = false;
					setting.CustomEntityOpenDate = false;
					setting.CustomEntityCloseDate = false;
				}
				else
				{
					// For custom entities, if status tracking is enabled, recording must be turned off for custom entity open date field
					// since we're going to be using variables to record the status, not manually recorded fields
					if (HistoryTrackingType != HistoryTrackingType.None)
						setting.CustomEntityOpenDate = false;
				}

				// Closable has already been set to false for every non-custom-entity interval, so
				// this also clears close dates for all of them.
				if (Closable == false)
				{
					// For custom entities that cannot be closed, close date fields are set to not used
					setting.CustomEntityCloseDate = false;
				}
			}

			foreach (var settingId in deletedSettings)
			{
				// DeleteVariableSetting also records each id in IntervalVariableSettingsDeleted,
				// so these removals are tracked like manual ones.
				DeleteVariableSetting(settingId);
			}
		}

		public void DeleteVariableGroup( int variableGroupId )
		{
			_intervalVariableGroupSet.Delete( variableGroupId );
		}

		/// <summary>
		/// Lists the codes of Interval-category variables used by the interval expression whose
		/// group is not linked to this interval. It returns null when there is no expression or no
		/// such variable; otherwise it returns one message holding the comma-joined codes, for
		/// example "HR,BP".
		/// </summary>
		public ValidationMessage GetAliasesNotCollectedAtIntervalInIntervalExpression()
		{
			if( IntervalExpression == null )
			{
				return null;
			}

			var nonConformingAliases = new StringBuilder();
			// Reads dependent variables from the consolidated form, so variables reached through
			// consolidation are checked too.
			foreach( Variable dependentVariable in ConsolidatedIntervalExpression.DependentVariables.Values )
			{
				if( IsVariableExternalToThisInterval( dependentVariable ) && dependentVariable.CategoryId == (int)VariableGroupCategory.Interval )
				{
					nonConformingAliases.Append( dependentVariable.Code + "," );
				}
			}

			if( nonConformingAliases.Length == 0 )
			{
				return null;
			}

			nonConformingAliases.Length = nonConformingAliases.Length - 1; // remove the last comma

			return new ValidationMessage( "AliasesNotCollectedAtInterval", nonConformingAliases.ToString() );
		}

		/// <summary>
		/// Same check as for the interval expression, applied to the screening expression, using
		/// the same message key.
		/// </summary>
		public ValidationMessage GetAliasesNotCollectedAtIntervalInScreeningExpression()
		{
			if( ScreeningExpression == null )
			{
				return null;
			}

			var nonConformingAliases = new StringBuilder();
			foreach( Variable dependentVariable in ConsolidatedScreeningExpression.DependentVariables.Values )
			{
				if( IsVariableExternalToThisInterval( dependentVariable ) && dependentVariable.CategoryId == (int)VariableGroupCategory.Interval )
				{
					nonConformingAliases.Append( dependentVariable.Code + "," );
				}
			}

			if( nonConformingAliases.Length == 0 )
			{
				return null;
			}

			nonConformingAliases.Length = nonConformingAliases.Length - 1; // remove the last comma

			return new ValidationMessage( "AliasesNotCollectedAtInterval", nonConformingAliases.ToString() );
		}

		public VariableGroupLinkDataSet.VariableGroupRow GetVariableGroupRow( int variableGroupId )
		{
			return _intervalVariableGroupSet.GetVariableGroupRowById( variableGroupId );
		}

		/// <summary>
		/// Uses the parsed expression when it is already loaded; the field is read directly, so no
		/// parse is triggered. Otherwise it falls back to the stored alias rows. Each expression is
		/// checked separately, and the first match returns true.
		/// </summary>
		public bool IsVariableGroupUsedInIntervalOrScreeningExpression( int variableGroupId )
		{
			if( _intervalExpression != null )
			{
				foreach( IVariable dependentVariable in _intervalExpression.DependentVariables.Values )
				{
					if( dependentVariable.VariableGroupId == variableGroupId )
					{
						return true;
					}
				}

			}
			else if( DataSet.IntervalExpressionAlias.Count > 0 )
			{
				foreach( IntervalDataSet.IntervalExpressionAliasRow row in DataSet.IntervalExpressionAlias )
				{
					if( !row.IsVariableGroupIdNull() && row.VariableGroupId == variableGroupId )
					{
						return true;
					}
				}
			}

			if( _screeningExpression != null )
			{
				foreach( IVariable dependentVariable in _screeningExpression.DependentVariables.Values )
				{
					if( dependentVariable.VariableGroupId == variableGroupId )
					{
						return true;
					}
				}
			}
			else if( DataSet.ScreeningExpressionAlias.Count > 0 )
			{
				foreach( IntervalDataSet.ScreeningExpressionAliasRow row in DataSet.ScreeningExpressionAlias )
				{
					if( !row.IsVariableGroupIdNull() && row.VariableGroupId == variableGroupId )
					{
						return true;
					}
				}
			}

			return false;

		}

		/// <summary>
		/// Renumbers every setting as 1..n, ordered by DisplayOrderNew when set and by DisplayOrder
		/// otherwise. For example, orders 2, 3 and 5 with a new order of 0.5 on the third give 3, 1
		/// and 2 after sorting by 0.5, 2, 3. OrderBy is stable, so ties keep list order.
		/// </summary>
		public void ResetVariableSettingsDisplayOrders()
		{
			var settings = IntervalVariableSettings.OrderBy(v => v.DisplayOrderNew != null ? v.DisplayOrderNew.GetValueOrDefault() : v.DisplayOrder).ToList();
			for (int i = 0; i < settings.Count; i++)
			{
				settings[i].DisplayOrder = i + 1;
			}
		}

		public void SetAllowSubjectsToEnterData( int variableGroupId, bool allowSubjectsToEnterData )
		{
			_intervalVariableGroupSet.SetAllowSubjectsToEnterData( variableGroupId, allowSubjectsToEnterData );
		}

		public void SetRewardPoints( int variableGroupId, int rewardPoints )
		{
			_intervalVariableGroupSet.SetRewardPoints(variableGroupId, rewardPoints);
		}

		public void SetNewIntervalDisplayOrder( int variableGroupId, double newDisplayOrder )
		{
			_intervalVariableGroupSet.SetNewIntervalDisplayOrder(variableGroupId, newDisplayOrder);
		}

		/// <summary>
		/// Collects group ids of variables collected at this interval and referenced by its
		/// expression, read from the stored alias rows. Deleted rows are included through their
		/// original values, so groups used before the latest change still count. External and
		/// intermediate-variable rows are left out.
		/// </summary>
		internal IEnumerable<int> GetAllDependentVariableGroupIds()
		{
			var allDependentVariableGroupIds = new HashSet<int>();
			foreach( IntervalDataSet.IntervalExpressionAliasRow row in DataSet.IntervalExpressionAlias )
			{
				bool isExternal;
				bool isIntermediateVariable;
				int? variableGroupId;
				// Current values of a deleted row cannot be read, so the original version is used
				// instead.
				if( row.RowState == DataRowState.Deleted )
				{
					isExternal = DataSetUtils.GetOriginalBooleanValue( row, DataSet.IntervalExpressionAlias.IsExternalToIntervalColumn );
					isIntermediateVariable = DataSetUtils.GetOriginalBooleanValue( row, DataSet.IntervalExpressionAlias.IsIntermediateVariableColumn );
					variableGroupId = DataSetUtils.GetOriginalIntValue( row, DataSet.IntervalExpressionAlias.VariableGroupIdColumn );
				}
				else
				{
					isExternal = row.IsExternalToInterval;
					isIntermediateVariable = row.IsIntermediateVariable;
					variableGroupId = row.IsVariableGroupIdNull() ? (int?)null : row.VariableGroupId;
				}

				if( !( isExternal || isIntermediateVariable ) && variableGroupId != null )
				{
					int intGroupId = variableGroupId.Value;
					if( !allDependentVariableGroupIds.Contains( intGroupId ) )
					{
						allDependentVariableGroupIds.Add( intGroupId );
					}
				}
			}

			return allDependentVariableGroupIds;
		}

		/// <summary>
		/// Each half returns early unless its expression exists and has changed, so calling this
		/// with no edits leaves the alias tables alone.
		/// </summary>
		public void ResetExpressionAliasTables()
		{
			ResetIntervalExpressionAliasTables();
			ResetScreeningExpressionAliasTables();
		}

		/// <summary>
		/// True only for an already-saved interval that has data, whose interval expression
		/// changed, and whose current or stored alias rows point at an active required variable.
		/// </summary>
		public bool ShouldAskToSetVariableGroupsToUnknown()
		{
			if( !HasData )
			{
				return false;
			}

			return !IsInsert && HasIntervalExpressionChanged && IsOrWasAnyRequiredVariableUsedByExpression;
		}

		internal void SetIntervalAsModifiedIfChildChanged()
		{
			// DataRow.SetModified is only valid on Unchanged rows. Rows that are already Added or
			// Modified are left as they are.
			if( _thisRow.RowState != DataRowState.Unchanged )
			{
				return;
			}

			_thisRow.SetModified();
		}

		/// <summary>
		/// Only when the project has encounter reports: true if groups were added and not every
		/// report is tied to this interval, or if groups were deleted and some report is tied to
		/// it.
		/// </summary>
		public bool ShouldUpdateReportTemplates()
		{
			if( !ProjectHasEncounterReports )
			{
				return false;
			}

			if( !AreAllEncounterReportsTiedToThisInterval && HaveVariableGroupsBeenAdded )
			{
				return true;
			}

			if( AreAnyEncounterReportsTiedToThisInterval && HaveVariableGroupsBeenDeleted )
			{
				return true;
			}

			return false;
		}

		public void ThrowExceptionIfHasInvalidAliasSubstitutions()
		{
			// Without an interval expression the consolidated form is null, the comparison is
			// false, and nothing is thrown.
			if( ConsolidatedIntervalExpression?.HasInvalidAliasSubstitutions == true )
			{
				CymeVikError invalidAliasValueError =
					ErrorDefinition.General.UnexpectedError.ToError( "The executable expression is not valid and the interval will not be saved." );
				var message = new ValidationMessage( "ExecutableExpressionIsInvalidCannotSave", "this interval" );
				throw new CymeVikException( "The executable expression is not valid and the interval will not be saved.",
											  invalidAliasValueError,
											  message );
			}
		}

		#endregion Methods

		#region Properties

		public int UserId
		{
			set { _userId = value; }
		}

		/// <summary>
		/// IntervalId and the other simple properties all delegate to DataSetUtils. Each setter
		/// also passes the LastUpdateUserId column and _userId.
		/// </summary>
		public int IntervalId
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.IntervalIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.IntervalIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public int ProjectId
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.ProjectIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.ProjectIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public string IntervalName
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.IntervalNameColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.IntervalNameColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool IsActive
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.IsActiveColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.IsActiveColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// Reads the row's original IsActive value, as opposed to the current one returned by
		/// IsActive.
		/// </summary>
		public bool IsActiveOriginal
		{
			get { return DataSetUtils.GetOriginalBooleanValue( _thisRow, DataSet.Interval.IsActiveColumn ); }
		}

		public bool IsBaseline
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.IsBaselineColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.IsBaselineColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool Closable
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.ClosableColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.ClosableColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool Lockable
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.LockableColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.LockableColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool IncludeInFollowupSchedule
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.IncludeInFollowupScheduleColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.IncludeInFollowupScheduleColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool ForAnonymousDataEntry
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.ForAnonymousDataEntryColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.ForAnonymousDataEntryColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// Read-only here; nothing in this class writes the column.
		/// </summary>
		public bool IsFirstScreeningInterval
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.IsFirstScreeningIntervalColumn ); }
		}

		/// <summary>
		/// The enum is stored as its integer value in IntervalTypeId; casting does not check that
		/// the stored number is a defined member.
		/// </summary>
		public IntervalType IntervalType
		{
			get { return (IntervalType)IntervalTypeId; }
			set { IntervalTypeId = (int)value; }
		}

		public int IntervalTypeId
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.IntervalTypeIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.IntervalTypeIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public HistoryTrackingType HistoryTrackingType
		{
			get { return (HistoryTrackingType)HistoryTrackingTypeId; }
			set { HistoryTrackingTypeId = (int)value; }
		}
		
		public int HistoryTrackingTypeId
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.HistoryTrackingTypeIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.HistoryTrackingTypeIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool DeterminesScreeningStatus
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.DeterminesScreeningStatusColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.DeterminesScreeningStatusColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// A null column reads as IntervalUsageType.NotSet. The setter always stores a number, so
		/// NotSet is written as its integer rather than as null.
		/// </summary>
		public IntervalUsageType IntervalUsageType
		{
			get { return IntervalUsageTypeId.HasValue ? (IntervalUsageType) IntervalUsageTypeId.Value : IntervalUsageType.NotSet; }
			set { IntervalUsageTypeId = (int)value; }
		}

		public int? IntervalUsageTypeId
		{
			get { return DataSetUtils.GetNullableIntValue( _thisRow, DataSet.Interval.IntervalUsageTypeIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.IntervalUsageTypeIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public double DisplayOrder
		{
			get { return DataSetUtils.GetDoubleValue( _thisRow, DataSet.Interval.DisplayOrderColumn ); }
			set { DataSetUtils.SetDoubleValue( _thisRow, DataSet.Interval.DisplayOrderColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// The seconds column is recomputed only when SetStringValue returns true. Assignments that
		/// do not make it return true leave SecondsFromBaseline as it was.
		/// </summary>
		public string FromBaselineTimeUnit
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.FromBaselineTimeUnitColumn ); }
			set
			{
				if( DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.FromBaselineTimeUnitColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ) )
				{
					SetSecondsFromBaseline();
				}
			}
		}

		public bool SendEncounterDueNotifications
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.SendEncounterDueNotificationsColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.SendEncounterDueNotificationsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public int TimeUnitsFromBaseline
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.TimeUnitsFromBaselineColumn ); }
			set
			{
				if( DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.TimeUnitsFromBaselineColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ) )
				{
					SetSecondsFromBaseline();
				}
			}
		}

		/// <summary>
		/// One unit column serves both ranges, so a change recomputes both the before and after
		/// second counts.
		/// </summary>
		public string MaxBeforeAfterTimeUnit
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.MaxBeforeAfterTimeUnitColumn ); }
			set
			{
				if( DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.MaxBeforeAfterTimeUnitColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ) )
				{
					SetMaxSecondsBeforeInterval();
					SetMaxSecondsAfterInterval();
				}
			}
		}

		public int MaxTimeUnitsBeforeInterval
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.MaxTimeUnitsBeforeIntervalColumn ); }
			set
			{
				if( DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.MaxTimeUnitsBeforeIntervalColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ) )
				{
					SetMaxSecondsBeforeInterval();
				}
			}
		}

		public int MaxTimeUnitsAfterInterval
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.MaxTimeUnitsAfterIntervalColumn ); }
			set
			{
				if( DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.MaxTimeUnitsAfterIntervalColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ) )
				{
					SetMaxSecondsAfterInterval();
				}
			}
		}

		public int EncounterSubjectCreateDays
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.EncounterSubjectCreateDaysColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.EncounterSubjectCreateDaysColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// Null in the column maps to a null rule and back; any other integer is cast to the enum.
		/// </summary>
		public SubjectEncounterRule? EncounterSubjectCreateRule
		{
			get
			{
				int? id = EncounterSubjectCreateRuleId;
				return id == null ? null : (SubjectEncounterRule?) id;
			}
			set { EncounterSubjectCreateRuleId = (int?)value; }
		}

		private int? EncounterSubjectCreateRuleId
		{
			get { return DataSetUtils.GetNullableIntValue( _thisRow, DataSet.Interval.EncounterSubjectCreateRuleIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.EncounterSubjectCreateRuleIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public int EncounterSubjectEditHours
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.EncounterSubjectEditHoursColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.EncounterSubjectEditHoursColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public SubjectEncounterRule? EncounterSubjectEditRule
		{
			get
			{
				int? id = EncounterSubjectEditRuleId;
				return id == null ? null : (SubjectEncounterRule?) id;
			}
			set { EncounterSubjectEditRuleId = (int?) value; }
		}

		private int? EncounterSubjectEditRuleId
		{
			get { return DataSetUtils.GetNullableIntValue( _thisRow, DataSet.Interval.EncounterSubjectEditRuleIdColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.EncounterSubjectEditRuleIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public int EncounterSubjectViewHours
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.EncounterSubjectViewHoursColumn ); }
			set { DataSetUtils.SetIntValue( _thisRow, DataSet.Interval.EncounterSubjectViewHoursColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// Unlike the create and edit rules, the view rule is not nullable and is stored as a plain
		/// int.
		/// </summary>
		public SubjectEncounterRule EncounterSubjectViewRule
		{
			get { return (SubjectEncounterRule)EncounterSubjectViewRuleId; }
			set { EncounterSubjectViewRuleId = (int)value; }
		}

		private int EncounterSubjectViewRuleId
		{
			get { return DataSetUtils.GetIntValue( _thisRow, DataSet.Interval.EncounterSubjectViewRuleIdColumn ); }
			set { DataSetUtils.SetIntValue(_thisRow, DataSet.Interval.EncounterSubjectViewRuleIdColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId); }
		}

		public string SubjectDataEntryInstructionTemplate
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.SubjectDataEntryInstructionTemplateColumn ); }
			set { DataSetUtils.SetStringValue(_thisRow, DataSet.Interval.SubjectDataEntryInstructionTemplateColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId); }
		}

		public string Background
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.BackgroundColumn ); }
			set { DataSetUtils.SetStringValue(_thisRow, DataSet.Interval.BackgroundColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId); }
		}

		public string Foreground
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ForegroundColumn ); }
			set { DataSetUtils.SetStringValue(_thisRow, DataSet.Interval.ForegroundColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId); }
		}

		/// <summary>
		/// Consolidated once and then cached. Only the IntervalExpression setter clears the cache,
		/// so it stays valid until the expression is replaced.
		/// </summary>
		public VariableExpression ConsolidatedIntervalExpression
		{
			get
			{
				if( _consolidatedExpression == null && IntervalExpression != null )
				{
					_consolidatedExpression = IntervalExpression.Consolidate();
				}

				return _consolidatedExpression;
			}
		}

		/// <summary>
		/// The getter parses the stored text on first use with the shared alias provider and the
		/// interval prefix. It returns null when the Expression column reads as null.
		/// </summary>
		public VariableExpression IntervalExpression
		{
			get
			{
				if( _intervalExpression == null && Expression != null  )
				{
					_intervalExpression = new VariableExpression( VariableAliasProvider, IntervalExpressionPrefix, Expression, UserDefinedFunctions );
				}

				return _intervalExpression;
			}
			set
			{
				// An empty or null expression clears both caches and all four stored columns,
				// removing the expression entirely.
				if( String.IsNullOrEmpty( value?.Expression ) )
				{
					_intervalExpression = null;
					_consolidatedExpression = null;

					Expression = null;
					UserDefinedFunctions = null;
					ExecutableExpression = null;
					ExecutableUserDefinedFunctions = null;
				}
				else if( !value.Equals( IntervalExpression ) )
				{
					_intervalExpression = value;
					_consolidatedExpression = null;

					Expression = value.Expression;
					UserDefinedFunctions = value.UserDefinedFunctions;
					// Clearing the executable text marks the expression as needing a rebuild. For
					// an Unchanged row, HasIntervalExpressionChanged reports true when text is
					// present but executable text is empty.
					ExecutableExpression = null;
					ExecutableUserDefinedFunctions = null; ;
				}
			}
		}

		private string Expression
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ExpressionColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ExpressionColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool ExpressionHasAssignments
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.ExpressionHasAssignmentsColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.ExpressionHasAssignmentsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		private string UserDefinedFunctions
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.UserDefinedFunctionsColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.UserDefinedFunctionsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		private string ExecutableExpression
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ExecutableExpressionColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ExecutableExpressionColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		/// <summary>
		/// Write-only; the executable functions are only ever replaced or cleared.
		/// </summary>
		private string ExecutableUserDefinedFunctions
		{
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ExecutableUserDefinedFunctionsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public VariableExpression ConsolidatedScreeningExpression
		{
			get
			{
				if( _consolidatedScreeningExpression == null && ScreeningExpression != null )
				{
					_consolidatedScreeningExpression = ScreeningExpression.Consolidate();
				}

				return _consolidatedScreeningExpression;
			}
		}

		public VariableExpression GetScreeningExpression()
		{
			return ScreeningExpression;
		}

		/// <summary>
		/// Same lazy parse, caching and clearing rules as IntervalExpression, but against the
		/// screening columns with the screening prefix.
		/// </summary>
		public VariableExpression ScreeningExpression
		{
			get
			{
				if( _screeningExpression == null && ScreeningExpressionText != null )
				{
					_screeningExpression = new VariableExpression(VariableAliasProvider, ScreeningExpressionPrefix, ScreeningExpressionText, ScreeningUserDefinedFunctions); ;
				}

				return _screeningExpression;
			}
			set
			{
				if( String.IsNullOrEmpty( value?.Expression ) )
				{
					_screeningExpression = null;
					_consolidatedScreeningExpression = null;

					ScreeningExpressionText = null;
					ScreeningUserDefinedFunctions = null;;
					ScreeningExecutableExpression = null;;
					ScreeningExecutableUserDefinedFunctions = null;;
				}
				else if( !value.Equals( ScreeningExpression ) )
				{
					_screeningExpression = value;
					_consolidatedScreeningExpression = null;

					ScreeningExpressionText = value.Expression;
					ScreeningUserDefinedFunctions = value.UserDefinedFunctions;
					ScreeningExecutableExpression = null;;
					ScreeningExecutableUserDefinedFunctions = null;;
				}
			}
		}

		public bool ScreeningExpressionHasAssignments
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.ScreeningExpressionHasAssignmentsColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.ScreeningExpressionHasAssignmentsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		private string ScreeningExpressionText
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ScreeningExpressionColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ScreeningExpressionColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		private string ScreeningUserDefinedFunctions
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ScreeningUserDefinedFunctionsColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ScreeningUserDefinedFunctionsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		private string ScreeningExecutableExpression
		{
			get { return DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ScreeningExecutableExpressionColumn ); }
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ScreeningExecutableExpressionColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		private string ScreeningExecutableUserDefinedFunctions
		{
			set { DataSetUtils.SetStringValue( _thisRow, DataSet.Interval.ScreeningExecutableUserDefinedFunctionsColumn, value, DataSet.Interval.LastUpdateUserIdColumn, _userId ); }
		}

		public bool HasData
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.HasDataColumn ); }
		}

		/// <summary>
		/// A row is Added only between creation with the first constructor and accepting changes,
		/// so loaded rows report false.
		/// </summary>
		public bool IsInsert
		{
			get { return _thisRow.RowState == DataRowState.Added; }
		}

		/// <summary>
		/// Decides whether the executable form and alias rows must be rebuilt. For an Unchanged row
		/// this is true only when expression text exists without executable text. An Added row is
		/// always true. A Modified row compares original and current text after trimming, with CRLF
		/// turned into LF in the functions. For example, "f()\r\n" and "f()\n" count as equal.
		/// Other row states give false.
		/// </summary>
		public bool HasIntervalExpressionChanged
		{
			get
			{
				if( _thisRow.RowState == DataRowState.Unchanged )
				{
					if( !StringUtils.IsEmpty( Expression ) && StringUtils.IsEmpty( ExecutableExpression ) )
					{
						return true;
					}

					return false;
				}

				if( _thisRow.RowState == DataRowState.Added )
				{
					return true;
				}

				if( _thisRow.RowState == DataRowState.Modified )
				{
					string originalExpression = DataSetUtils.GetOriginalStringValue( _thisRow, DataSet.Interval.ExpressionColumn );
					string expression = DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ExpressionColumn );

					string originalUserDefinedFunctions = DataSetUtils.GetOriginalStringValue( _thisRow, DataSet.Interval.UserDefinedFunctionsColumn );
					string userDefinedFunctions = DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.UserDefinedFunctionsColumn );

					originalUserDefinedFunctions = originalUserDefinedFunctions?.Replace( "\r\n", "\n" );
					userDefinedFunctions = userDefinedFunctions?.Replace( "\r\n", "\n" );

					return !StringUtils.IsEqualAfterTrim( originalExpression, expression ) || !StringUtils.IsEqualAfterTrim( originalUserDefinedFunctions, userDefinedFunctions );
				}

				return false;
			}
		}

		/// <summary>
		/// Same rules as HasIntervalExpressionChanged for the screening columns, except that line
		/// endings in the functions are not normalised before the trimmed comparison.
		/// </summary>
		internal bool HasScreeningExpressionChanged
		{
			get
			{
				if( _thisRow.RowState == DataRowState.Unchanged )
				{
					if( !StringUtils.IsEmpty( ScreeningExpressionText ) && StringUtils.IsEmpty( ScreeningExecutableExpression ) )
					{
						return true;
					}

					return false;
				}

				if( _thisRow.RowState == DataRowState.Added )
				{
					return true;
				}

				if( _thisRow.RowState == DataRowState.Modified )
				{
					string originalExpression = DataSetUtils.GetOriginalStringValue( _thisRow, DataSet.Interval.ScreeningExpressionColumn );
					string expression = DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ScreeningExpressionColumn );

					string originalUserDefinedFunctions = DataSetUtils.GetOriginalStringValue( _thisRow, DataSet.Interval.ScreeningUserDefinedFunctionsColumn );
					string userDefinedFunctions = DataSetUtils.GetStringValue( _thisRow, DataSet.Interval.ScreeningUserDefinedFunctionsColumn );

					return !StringUtils.IsEqualAfterTrim( originalExpression, expression ) || !StringUtils.IsEqualAfterTrim( originalUserDefinedFunctions, userDefinedFunctions );
				}

				return false;
			}
		}

		/// <summary>
		/// Passed to each VariableExpression built for the interval expression; the screening
		/// expression gets ScreeningExpressionPrefix.
		/// </summary>
		public static string IntervalExpressionPrefix => "ST_Interval";

		public static string ScreeningExpressionPrefix => "ST_Screen";

		/// <summary>
		/// Built once, with an empty list of existing variables and the ProjectId and _userId
		/// current at first access. Later changes to either are not picked up by the cached
		/// provider.
		/// </summary>
		public VariableAliasProvider VariableAliasProvider
		{
			get
			{
				if( _variableAliasProvider == null )
				{
					IList existingVariables = CollectionUtils.EmptyReadonlyIlist;
					_variableAliasProvider = new VariableAliasProvider(_customerId, ProjectId, _userId, CalculableEntityType.IntervalExpression, existingVariables );
				}

				return _variableAliasProvider;
			}
		}

		public IntervalVariableGroupSet IntervalVariableGroupSet
		{
			get { return _intervalVariableGroupSet; }
		}

		public bool HaveVariableGroupsBeenAdded
		{
			get { return _intervalVariableGroupSet.HaveVariableGroupsBeenAdded; }
		}

		public bool HaveVariableGroupsBeenDeleted
		{
			get { return _intervalVariableGroupSet.HaveVariableGroupsBeenDeleted; }
		}

		/// <summary>
		/// These report flags are set without the user arguments that the other column setters
		/// pass.
		/// </summary>
		public bool AreAllEncounterReportsTiedToThisInterval
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.AreAllEncounterReportsTiedToThisIntervalColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.AreAllEncounterReportsTiedToThisIntervalColumn, value ); }
		}

		public bool AreAnyEncounterReportsTiedToThisInterval
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.AreAnyEncounterReportsTiedToThisIntervalColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.AreAnyEncounterReportsTiedToThisIntervalColumn, value ); }
		}

		public bool AreAllSubjectsAtCurrentVersion
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.AreAllSubjectsAtCurrentVersionColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.AreAllSubjectsAtCurrentVersionColumn, value ); }
		}

		public bool ProjectHasEncounterReports
		{
			get { return DataSetUtils.GetBooleanValue( _thisRow, DataSet.Interval.ProjectHasEncounterReportsColumn ); }
			set { DataSetUtils.SetBooleanValue( _thisRow, DataSet.Interval.ProjectHasEncounterReportsColumn, value ); }
		}

		public DateTime LastUpdateDate
		{
			get { return DataSetUtils.GetDateTimeValue( _thisRow, DataSet.Interval.LastUpdateDateColumn ); }
			set { DataSetUtils.SetDateTimeValue( _thisRow, DataSet.Interval.LastUpdateDateColumn, value ); }
		}

		public int? LastUpdateUserId
		{
			get { return DataSetUtils.GetNullableIntValue( _thisRow, DataSet.Interval.LastUpdateUserIdColumn ); }
		}

		/// <summary>
		/// Checks first the variables of the current expression, then every stored alias row,
		/// including deleted ones through their original values. A required variable removed from
		/// the expression still counts. Any active variable whose RequiredTypeId is at or above
		/// YesValueCanBeNull returns true.
		/// </summary>
		private bool IsOrWasAnyRequiredVariableUsedByExpression
		{
			get
			{
				if( IntervalExpression != null )
				{
					foreach( Variable usedVariable in IntervalExpression.DependentVariables.Values )
					{
						if( usedVariable.RequiredTypeId >= (int)RequiredType.YesValueCanBeNull && usedVariable.IsActive )
						{
							return true;
						}
					}
				}

				foreach( IntervalDataSet.IntervalExpressionAliasRow row in DataSet.IntervalExpressionAlias )
				{
					bool isExternal;
					bool isIntermediateVariable;
					string alias;
					if( row.RowState == DataRowState.Deleted )
					{
						isExternal = DataSetUtils.GetOriginalBooleanValue( row, DataSet.IntervalExpressionAlias.IsExternalToIntervalColumn );
						isIntermediateVariable = DataSetUtils.GetOriginalBooleanValue( row, DataSet.IntervalExpressionAlias.IsIntermediateVariableColumn );
						alias = DataSetUtils.GetOriginalStringValue( row, DataSet.IntervalExpressionAlias.VariableAliasColumn );
					}
					else
					{
						isExternal = row.IsExternalToInterval;
						isIntermediateVariable = row.IsIntermediateVariable;
						alias = row.VariableAlias;
					}

					if( !( isExternal || isIntermediateVariable ) )
					{
						Variable usedVariable = VariableAliasProvider.GetVariableFromAlias( alias );
						// An alias that no longer resolves, such as one for a deleted variable, is
						// skipped.
						if( usedVariable != null && usedVariable.RequiredTypeId >= (int)RequiredType.YesValueCanBeNull && usedVariable.IsActive )
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		#endregion Properties

		#region Private Methods

		/// <summary>
		/// Writes the consolidated executable text, functions and assignment flag into the row. It
		/// then rebuilds the alias table: all rows are marked deleted, and each alias from the
		/// consolidated expression is re-added, reviving a deleted row where one matches. Numeric
		/// calculation variables are added last as intermediate rows keyed by their code.
		/// </summary>
		private void ResetIntervalExpressionAliasTables()
		{
			if( IntervalExpression == null || !HasIntervalExpressionChanged )
			{
				return;
			}

			ExecutableExpression = ConsolidatedIntervalExpression.ExecutableExpression;
			ExecutableUserDefinedFunctions = ConsolidatedIntervalExpression.ExecutableUserDefinedFunctions;
			ExpressionHasAssignments = (ConsolidatedIntervalExpression.HasAssignments);

			HashSet<string> aliases = ConsolidatedIntervalExpression.GetAliases();

			DeleteAllIntervalExpressionAliasRows();

			foreach( string alias in aliases )
			{
				Variable variable = VariableAliasProvider.GetVariableFromAlias( alias );
				// An alias the provider cannot resolve throws. Rows already marked deleted above
				// stay deleted in the data set.
				if( variable == null )
				{
					throw new CymeVikException(
						"IntervalExpression has unknown alias name: " + alias,
						ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError( alias ),
						new ValidationMessage( "InvalidAlias", alias ) );
				}

				AddIntervalExpressionAliasRow( variable, alias, false );
			}

			foreach( Variable variable in ConsolidatedIntervalExpression.NumericCalculationVariables )
			{
				AddIntervalExpressionAliasRow( variable, variable.Code, true );
			}
		}

		/// <summary>
		/// Same rebuild as for the interval expression, against the screening columns and alias
		/// table. The guard tests the stored text instead of the parsed expression.
		/// </summary>
		private void ResetScreeningExpressionAliasTables()
		{
			if( ScreeningExpressionText == null || !HasScreeningExpressionChanged )
			{
				return;
			}

			ScreeningExecutableExpression = ConsolidatedScreeningExpression.ExecutableExpression;
			ScreeningExecutableUserDefinedFunctions = ConsolidatedScreeningExpression.ExecutableUserDefinedFunctions;
			ScreeningExpressionHasAssignments = (ConsolidatedScreeningExpression.HasAssignments);

			HashSet<string> aliases = ConsolidatedScreeningExpression.GetAliases();

			DeleteAllScreeningExpressionAliasRows();

			foreach( string alias in aliases )
			{
				Variable variable = VariableAliasProvider.GetVariableFromAlias( alias );
				if( variable == null )
				{
					throw new CymeVikException(
						"ScreeningExpression has unknown alias name: " + alias,
						ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError( alias ),
						new ValidationMessage( "InvalidAlias", alias ) );
				}

				AddScreeningExpressionAliasRow( variable, alias, false );
			}

			foreach( Variable variable in ConsolidatedScreeningExpression.NumericCalculationVariables )
			{
				AddScreeningExpressionAliasRow( variable, variable.Code, true );
			}
		}

		/// <summary>
		/// Skipped while no unit is stored, so the count can be set before the unit; the seconds
		/// are filled in once both exist.
		/// </summary>
		private void SetSecondsFromBaseline()
		{
			if( FromBaselineTimeUnit == null )
			{
				return;
			}

			long secondsFromBaseline = UtilsConvert.ConvertTimeUnitToSeconds( TargetTimeUnit, TimeUnitsFromBaseline );
			_thisRow.SecondsFromBaseline = secondsFromBaseline;
		}

		private void SetMaxSecondsBeforeInterval()
		{
			if( MaxBeforeAfterTimeUnit == null )
			{
				return;
			}

			long maxSecondsBeforeInterval = UtilsConvert.ConvertTimeUnitToSeconds( RangeTimeUnit, MaxTimeUnitsBeforeInterval );
			_thisRow.MaxSecondsBeforeInterval = maxSecondsBeforeInterval;
		}

		private void SetMaxSecondsAfterInterval()
		{
			if( MaxBeforeAfterTimeUnit == null )
			{
				return;
			}

			long maxSecondsAfterInterval = UtilsConvert.ConvertTimeUnitToSeconds( RangeTimeUnit, MaxTimeUnitsAfterInterval );
			_thisRow.MaxSecondsAfterInterval = maxSecondsAfterInterval;
		}

		/// <summary>
		/// Looks for alias rows whose CurrentVariableAlias differs from the stored VariableAlias,
		/// ignoring case. Each is mapped from old to current, for example "WT" to "WEIGHT", and its
		/// stored alias is updated. Both tables feed one case-insensitive map, and the first
		/// mapping for an alias wins.
		/// </summary>
		private Dictionary<string, string> UpdateExpressionAliasRowsAndReturnAliasChanges()
		{
			var replacementDictionary = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );

			foreach( IntervalDataSet.IntervalExpressionAliasRow expressionAliasRow in DataSet.IntervalExpressionAlias )
			{
				if( !expressionAliasRow.IsCurrentVariableAliasNull() )
				{
					string oldVariableAlias = expressionAliasRow.VariableAlias;
					string currentVariableAlias = expressionAliasRow.CurrentVariableAlias;
					if( !StringUtils.IsEqualIgnoreCase( oldVariableAlias, currentVariableAlias ) )
					{
						if( !replacementDictionary.ContainsKey( oldVariableAlias ) )
						{
							replacementDictionary.Add( oldVariableAlias, currentVariableAlias );
						}

						// The row is flagged with IsAliasUpdate, then AcceptChanges makes it
						// Unchanged. The rename is not counted as an edit, but the flag survives
						// for the restore step.
						expressionAliasRow.VariableAlias = expressionAliasRow.CurrentVariableAlias;
						expressionAliasRow.IsAliasUpdate = true;
						expressionAliasRow.AcceptChanges();
					}
				}
			}

			foreach( IntervalDataSet.ScreeningExpressionAliasRow expressionAliasRow in DataSet.ScreeningExpressionAlias )
			{
				if( !expressionAliasRow.IsCurrentVariableAliasNull() )
				{
					string oldVariableAlias = expressionAliasRow.VariableAlias;
					string currentVariableAlias = expressionAliasRow.CurrentVariableAlias;
					if( !StringUtils.IsEqualIgnoreCase( oldVariableAlias, currentVariableAlias ) )
					{
						if( !replacementDictionary.ContainsKey( oldVariableAlias ) )
						{
							replacementDictionary.Add( oldVariableAlias, currentVariableAlias );
						}

						expressionAliasRow.VariableAlias = expressionAliasRow.CurrentVariableAlias;
						expressionAliasRow.IsAliasUpdate = true;
						expressionAliasRow.AcceptChanges();
					}
				}
			}

			return replacementDictionary;
		}

		/// <summary>
		/// Rewrites the stored expression and function text using the alias map, then reassigns
		/// both expressions through their setters. A changed expression clears its executable
		/// columns and caches.
		/// </summary>
		private void UpdateExpressionsWithOutDatedDataExportNames()
		{
			Dictionary<string, string> replacementDictionary = UpdateExpressionAliasRowsAndReturnAliasChanges();
			if( replacementDictionary.Count == 0 )
			{
				return;
			}

			var updater = new DataExportNameReplacer(replacementDictionary);
			
			string updatedIntervalExpression = updater.UpdateDataExportNames( Expression );
			string updatedUserDefinedFunctions = updater.UpdateDataExportNames( UserDefinedFunctions );
			IntervalExpression = new VariableExpression( VariableAliasProvider, IntervalExpressionPrefix, updatedIntervalExpression, updatedUserDefinedFunctions );

			string updatedScreeningExpression = updater.UpdateDataExportNames( ScreeningExpressionText );
			string updatedScreeningUserDefinedFunctions = updater.UpdateDataExportNames( ScreeningUserDefinedFunctions );
			ScreeningExpression = new VariableExpression( VariableAliasProvider, ScreeningExpressionPrefix, updatedScreeningExpression, updatedScreeningUserDefinedFunctions );
		}

		private void AddIntervalExpressionAliasRow( Variable aliasVariable, string alias, bool isIntermediateVariable )
		{
			// A deleted row for the same variable and intermediate flag is revived before a new
			// row is created, so rebuilding with an unchanged alias set nets out to no inserts or
			// deletes.
			if( FindAndRestoreDeletedIntervalExpressionAliasRow( aliasVariable, isIntermediateVariable ) == null )
			{
				AddNewIntervalExpressionAliasRow( aliasVariable, alias, isIntermediateVariable );
			}
		}

		private void AddScreeningExpressionAliasRow( Variable aliasVariable, string alias, bool isIntermediateVariable )
		{
			if( FindAndRestoreDeletedScreeningExpressionAliasRow( aliasVariable, isIntermediateVariable ) == null )
			{
				AddNewScreeningExpressionAliasRow( aliasVariable, alias, isIntermediateVariable );
			}
		}

		private IntervalDataSet.IntervalExpressionAliasRow FindAndRestoreDeletedIntervalExpressionAliasRow( Variable aliasVariable, bool isIntermediateVariable )
		{
			// System variables are matched on SystemVariableId and others on VariableId, mirroring
			// how AddNew rows fill one column or the other.
			string field = ( aliasVariable.IsSystemVariable ? DataSet.IntervalExpressionAlias.SystemVariableIdColumn.ColumnName : DataSet.IntervalExpressionAlias.VariableIdColumn.ColumnName );
			string filter = string.Format( "{0}={1} AND IsIntermediateVariable={2}", field, aliasVariable.VariableId, isIntermediateVariable );
			// Only rows in the Deleted state are searched; exactly one match is required,
			// otherwise a new row is added instead.
			DataRow[] dataRows = DataSet.IntervalExpressionAlias.Select( filter, "", DataViewRowState.Deleted );
			if( dataRows.Length != 1 )
			{
				return null;
			}

			var intervalExpressionAliasRow = (IntervalDataSet.IntervalExpressionAliasRow)dataRows[0];
			// RejectChanges returns the row to its original Unchanged values, including its
			// original alias. If IsAliasUpdate is set, the row is then marked Modified so the
			// accepted rename is still saved.
			intervalExpressionAliasRow.RejectChanges();

			if( intervalExpressionAliasRow.IsAliasUpdate )
			{
				intervalExpressionAliasRow.SetModified();
			}

			return intervalExpressionAliasRow;
		}

		private IntervalDataSet.ScreeningExpressionAliasRow FindAndRestoreDeletedScreeningExpressionAliasRow( Variable aliasVariable, bool isIntermediateVariable )
		{
			string field = ( aliasVariable.IsSystemVariable ? DataSet.ScreeningExpressionAlias.SystemVariableIdColumn.ColumnName : DataSet.ScreeningExpressionAlias.VariableIdColumn.ColumnName );
			string filter = string.Format( "{0}={1} AND IsIntermediateVariable={2}", field, aliasVariable.VariableId, isIntermediateVariable );
			DataRow[] dataRows = DataSet.ScreeningExpressionAlias.Select( filter, "", DataViewRowState.Deleted );
			if( dataRows.Length != 1 )
			{
				return null;
			}

			var intervalExpressionAliasRow = (IntervalDataSet.ScreeningExpressionAliasRow)dataRows[0];
			intervalExpressionAliasRow.RejectChanges();

			if( intervalExpressionAliasRow.IsAliasUpdate )
			{
				intervalExpressionAliasRow.SetModified();
			}

			return intervalExpressionAliasRow;
		}

		/// <summary>
		/// The new row takes the current IntervalId, which is -1 for an interval created by the
		/// first constructor.
		/// </summary>
		private void AddNewIntervalExpressionAliasRow( Variable aliasVariable, string alias, bool isIntermediateVariable )
		{
			IntervalDataSet.IntervalExpressionAliasRow intervalExpressionAliasRow = DataSet.IntervalExpressionAlias.NewIntervalExpressionAliasRow();
			intervalExpressionAliasRow.IntervalId = IntervalId;
			if( aliasVariable.IsSystemVariable )
			{
				intervalExpressionAliasRow.SystemVariableId = aliasVariable.VariableId;
			}
			else
			{
				intervalExpressionAliasRow.VariableId = aliasVariable.VariableId;
			}

			// Computed against the groups linked to the interval at the time of the rebuild.
			intervalExpressionAliasRow.IsExternalToInterval = IsVariableExternalToThisInterval( aliasVariable );
			intervalExpressionAliasRow.VariableAlias = alias;
			intervalExpressionAliasRow.IsIntermediateVariable = isIntermediateVariable;
			intervalExpressionAliasRow.VariableGroupId = aliasVariable.VariableGroupId;
			DataSet.IntervalExpressionAlias.AddIntervalExpressionAliasRow( intervalExpressionAliasRow );
		}

		private void AddNewScreeningExpressionAliasRow( Variable aliasVariable, string alias, bool isIntermediateVariable )
		{
			IntervalDataSet.ScreeningExpressionAliasRow intervalExpressionAliasRow = DataSet.ScreeningExpressionAlias.NewScreeningExpressionAliasRow();
			intervalExpressionAliasRow.IntervalId = IntervalId;
			if( aliasVariable.IsSystemVariable )
			{
				intervalExpressionAliasRow.SystemVariableId = aliasVariable.VariableId;
			}
			else
			{
				intervalExpressionAliasRow.VariableId = aliasVariable.VariableId;
			}

			intervalExpressionAliasRow.IsExternalToInterval = IsVariableExternalToThisInterval( aliasVariable );
			intervalExpressionAliasRow.VariableAlias = alias;
			intervalExpressionAliasRow.IsIntermediateVariable = isIntermediateVariable;
			intervalExpressionAliasRow.VariableGroupId = aliasVariable.VariableGroupId;
			DataSet.ScreeningExpressionAlias.AddScreeningExpressionAliasRow( intervalExpressionAliasRow );
		}

		/// <summary>
		/// A system variable is external unless its category is Interval. Any other variable is
		/// external when its group identity is not among this interval's variable groups.
		/// </summary>
		private bool IsVariableExternalToThisInterval( Variable variable )
		{
			if( variable.IsSystemVariable )
			{
				return ( variable.CategoryId != (int)VariableGroupCategory.Interval );
			}

			int variableGroupId = variable.VariableGroupIdentity;
			return _intervalVariableGroupSet.FindVariableGroupRow( variableGroupId ) == null;
		}

		private void DeleteAllIntervalExpressionAliasRows()
		{
			// Select() returns a snapshot array. Deleting an Added row removes it from the table,
			// which would break a loop over the live Rows collection.
			foreach( DataRow dataRow in DataSet.IntervalExpressionAlias.Select() )
			{
				dataRow.Delete();
			}
		}

		private void DeleteAllScreeningExpressionAliasRows()
		{
			foreach( DataRow dataRow in DataSet.ScreeningExpressionAlias.Select() )
			{
				dataRow.Delete();
			}
		}

		#endregion Private Methods

		#region Static Properties

		/// <summary>
		/// Every interval shares the one ClassMetadata instance.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		/// <summary>
		/// Singleton holding one PropertyMetadata per exposed column: the column name, a flag, an
		/// optional length and the value type.
		/// </summary>
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			private ClassMetadata()
			{
			}

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata IntervalId = new PropertyMetadata( "IntervalId", true, null, typeof( int ) );
			public PropertyMetadata ProjectId = new PropertyMetadata( "ProjectId", true, null, typeof( int ) );
			public PropertyMetadata IntervalName = new PropertyMetadata( "IntervalName", true, 80, typeof( string ) );
			public PropertyMetadata IsBaseline = new PropertyMetadata( "IsBaseline", true, null, typeof( bool ) );
			public PropertyMetadata DisplayOrder = new PropertyMetadata( "DisplayOrder", true, null, typeof( double ), null, null );
			public PropertyMetadata IsIntervalFixed = new PropertyMetadata( "IsIntervalFixed", true, null, typeof( bool ) );
			public PropertyMetadata AllowSubjectsToCreate = new PropertyMetadata( "AllowSubjectsToCreate", true, null, typeof( bool ) );
			public PropertyMetadata SubjectDataEntryInstructionTemplate = new PropertyMetadata( "SubjectDataEntryInstructionTemplate", false, 0, typeof( string ) );
			public PropertyMetadata DeterminesScreeningStatus = new PropertyMetadata( "DeterminesScreeningStatus", true, null, typeof( bool ) );
			public PropertyMetadata IncludeInFollowupSchedule = new PropertyMetadata( "IncludeInFollowupSchedule", true, null, typeof( bool ) );
			public PropertyMetadata IsFirstScreeningInterval = new PropertyMetadata( "IsFirstScreeningInterval", true, null, typeof( bool ) );
			public PropertyMetadata IntervalUsageTypeId = new PropertyMetadata( "IntervalUsageTypeId", true, null, typeof( int ) );
			public PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata( "FromBaselineTimeUnit", true, 80, typeof( string ) );
			public PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata( "TimeUnitsFromBaseline", true, null, typeof( int ) );
			public PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata( "MaxBeforeAfterTimeUnit", true, 80, typeof( string ) );
			public PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata( "MaxTimeUnitsBeforeInterval", true, null, typeof( int ) );
			public PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata( "MaxTimeUnitsAfterInterval", true, null, typeof( int ) );
			public PropertyMetadata SecondsFromBaseline = new PropertyMetadata( "SecondsFromBaseline", true, null, typeof( long ) );
			public PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata( "MaxSecondsBeforeInterval", true, null, typeof( long ) );
			public PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata( "MaxSecondsAfterInterval", true, null, typeof( long ) );
			public PropertyMetadata Background = new PropertyMetadata( "CustomEntityCssClass", false, 80, typeof( string ) );
			public PropertyMetadata Foreground = new PropertyMetadata( "CustomEntityCssClass", false, 80, typeof( string ) );
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata( "LastUpdateUserId", true, null, typeof( int ) );
			public PropertyMetadata LastUpdateDate = new PropertyMetadata( "LastUpdateDate", true, null, typeof( DateTime ) );
		}

		#endregion
	}
}
