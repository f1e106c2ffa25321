/*
 * Wraps one row of a TaskDataSet as a task object whose properties read and write that row's
 * columns. It either wraps a data set loaded elsewhere, taking its first Task row if there is one,
 * or builds a fresh data set holding one new row filled with starting values. Getters turn
 * database nulls into SqlInt32.Null, null strings or defaults. Setters go through DataSetUtils and
 * stamp LastUpdateUserId with the acting user only when the helper returns true. Edits stay in the
 * data set, which DataSet hands to callers.
 */
using System;
using System.Data.SqlTypes;

using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Xsd;
using CymeVik.Core;

namespace CymeVik.Business.Tasks
{
	public sealed class Task
	{
		/// <summary>
		/// Acting user written to LastUpdateUserId by every setter that changes a value; its .Value
		/// is read there, so a Null user makes such a setter throw.
		/// </summary>
		private SqlInt32 _userId;
		private TaskDataSet _dataSet;
		/// <summary>
		/// Row the getters read; it stays null when the wrapped data set has no Task rows, and then
		/// every getter returns its null or default value.
		/// </summary>
		private TaskDataSet.TaskRow _thisRow;

		#region Constructor
		/// <summary>
		/// Only the first Task row is taken, so when the data set holds several rows the rest are
		/// not reached through these properties.
		/// </summary>
		public Task( SqlInt32 userId, TaskDataSet taskDataSet )
		{
			_userId = userId;
			_dataSet = taskDataSet;

			if(taskDataSet.Task.Count > 0)
			{
				_thisRow = (TaskDataSet.TaskRow)taskDataSet.Task.Rows[ 0 ];
			}
		}

		/// <summary>
		/// customerId and userId must be non-null, since SqlInt32.Value throws
		/// SqlNullValueException on Null. A Null projectId is stored as -1 rather than as a
		/// database null, so ProjectId later reads back as -1, not SqlInt32.Null.
		/// </summary>
		public Task( SqlInt32 userId, SqlInt32 customerId, SqlInt32 projectId)
		{
			_userId = userId;
			_dataSet = new TaskDataSet();
		
			TaskDataSet.TaskRow newRow = _dataSet.Task.NewTaskRow();
  
			// Set appropriate values for the new row here.
			newRow.CustomerId = customerId.Value;
			newRow.ProjectId = ( projectId.IsNull ) ? -1 : projectId.Value;
			// Starting values are status 0, priority 2, not all-day and due on
			// DateUtils.CurrentDate; name and description start as empty strings rather than null.
			newRow.StatusId = 0;
			newRow.UserId = userId.Value;
			newRow.TaskDescription = string.Empty;
			newRow.TaskName = string.Empty;
			newRow.PriorityId = 2;
			newRow.IsForEntireDay = false;
			newRow.DueDate = CymeVik.Common.Core.Utils.DateUtils.CurrentDate;
		
			// The row is left in the Added state and is Task[0] of the new data set, the row the
			// setters write to.
			_dataSet.Task.AddTaskRow( newRow );
			_thisRow = newRow; 
		}
		#endregion 
		
		/// <summary>
		/// DataRow.Delete removes a row that is still Added from the table outright, and marks a
		/// loaded row Deleted so a later adapter update can remove it from the database.
		/// </summary>
		public void Delete()
		{
			_thisRow.Delete();
		}

		#region Properties
		public TaskDataSet DataSet
		{
			get{ return _dataSet; }
		}

		public SqlInt32 TaskId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsTaskIdNull() )
				{
					return _thisRow.TaskId;
				}
				return SqlInt32.Null;
			}
			set
			{
				// Converts SqlInt32 to int? so that Null clears the column; the other integer
				// setters follow the same pattern against Task[0].
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.TaskIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public SqlInt32 CustomerId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsCustomerIdNull() )
				{
					return _thisRow.CustomerId;
				}
				return SqlInt32.Null;
			}
			set
			{
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.CustomerIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public SqlInt32 ProjectId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsProjectIdNull() )
				{
					return _thisRow.ProjectId;
				}
				return SqlInt32.Null;
			}
			set
			{
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.ProjectIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}	

		public SqlInt32 SubjectId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsSubjectIdNull() )
				{
					return _thisRow.SubjectId;
				}
				return SqlInt32.Null;
			}
			set
			{
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.SubjectIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public SqlInt32 StatusId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsStatusIdNull() )
				{
					return _thisRow.StatusId;
				}
				return SqlInt32.Null;
			}
			set
			{
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.StatusIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public SqlInt32 UserId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsUserIdNull() )
				{
					return _thisRow.UserId;
				}
				return SqlInt32.Null;
			}
			set
			{
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.UserIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public string TaskName
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsTaskNameNull() )
				{
					return _thisRow.TaskName;
				}
				return null;
			}
			set
			{
				bool changed = DataSetUtils.SetStringValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.TaskNameColumn, value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public string TaskDescription
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsTaskDescriptionNull() )
				{
					return _thisRow.TaskDescription;
				}
				return null;
			}
			set
			{
				bool changed = DataSetUtils.SetStringValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.TaskDescriptionColumn, value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public SqlInt32 PriorityId
		{
			get
			{
				if( _thisRow != null && !_thisRow.IsPriorityIdNull() )
				{
					return _thisRow.PriorityId;
				}
				return SqlInt32.Null;
			}
			set
			{
				bool changed = DataSetUtils.SetIntValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.PriorityIdColumn, value.IsNull ? (int?)null : value.Value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}
		
		/// <summary>
		/// True - Task applies to the entire day
		/// False - Task has a start and end time
		/// </summary>
		public bool IsForEntireDay
		{
			get
			{
				return ( _thisRow != null && !_thisRow.IsIsForEntireDayNull() && _thisRow.IsForEntireDay );
			}	
			set
			{ 
				// This setter writes through _thisRow, which refers to the first Task row whenever
				// one exists.
				bool changed = DataSetUtils.SetBooleanValue( _thisRow, _dataSet.Task.IsForEntireDayColumn, value );
				if ( changed )
				{ 
					_thisRow.LastUpdateUserId = _userId.Value;
				} 
			}
		}

		public DateTime DueDate
		{
			get
			{
				if ( _thisRow != null && !_thisRow.IsDueDateNull() )
				{
					return _thisRow.DueDate;
				}
				// With no row or a null column the getter returns today's date, so an unset due
				// date reads the same as one set to today.
				return DateTime.Today;
			}
			set
			{
				bool changed = DataSetUtils.SetDateTimeValue( (System.Data.DataRow)_dataSet.Task[0], _dataSet.Task.DueDateColumn, value );
				if ( changed )
				{ 
					_dataSet.Task[0].LastUpdateUserId = _userId.Value;
				} 
			}
		}
		#endregion
	}
}
