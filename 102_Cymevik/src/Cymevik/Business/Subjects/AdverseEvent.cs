/*
 * Wraps a single adverse event row of an AdverseEventDataSet as typed properties, on behalf of one
 * user whose id is fixed at construction. One constructor adopts a loaded data set that must hold
 * exactly one row; the other builds a new data set with one new row already stamped with that user
 * id. Every getter reads from and every setter writes to that same row through DataSetUtils, and
 * each setter also passes the LastUpdateUserId column and the user id. The DataSet property
 * exposes the whole set, so changes made here travel with it to whatever saves it.
 */
using System;
using System.Data.SqlTypes;

using CymeVik.Core;

using CymeVik.Data.Xsd;


namespace CymeVik.Business.Subjects
{
    public sealed class AdverseEvent
	{
        /// <summary>
        /// Handed to every setter with the LastUpdateUserId column; a null SqlInt32 would make
        /// .Value throw in any setter and in the second constructor.
        /// </summary>
        private SqlInt32 _userId;
        /// <summary>
        /// The one row all properties read and write; set once by either constructor and never
        /// replaced.
        /// </summary>
        private AdverseEventDataSet.AdverseEventRow _thisRow;
        private AdverseEventDataSet _dataSet;


        /// <summary>
        /// Keeps the given data set itself, not a copy, so property changes show up in the caller's
        /// data set too.
        /// </summary>
        public AdverseEvent(SqlInt32 userId, AdverseEventDataSet adverseEventDataSet)
		{
            _userId = userId;
            _dataSet = adverseEventDataSet;
            
            // With zero or several rows no row can be picked, so the data set is refused.
            if (adverseEventDataSet.AdverseEvent.Count == 1)
            {
                _thisRow = adverseEventDataSet.AdverseEvent[0];
            }
            else
            {
                throw new ArgumentException("The data set must hold exactly one adverse event row.", "adverseEventDataSet");
            }
		}


        public AdverseEvent(SqlInt32 userId)
        {
            _userId = userId;
            _dataSet = new AdverseEventDataSet();
            // NewRow only creates a detached row; it joins the table once AddAdverseEventRow runs
            // below.
            AdverseEventDataSet.AdverseEventRow row = (AdverseEventDataSet.AdverseEventRow)_dataSet.AdverseEvent.NewRow();

            // Set directly on the row, because the property setters work through _thisRow, which
            // is assigned only after the row is added.
            row.LastUpdateUserId = _userId.Value;

            _dataSet.AdverseEvent.AddAdverseEventRow(row);
            _thisRow = row;
        }


        public AdverseEventDataSet DataSet
        {
            get { return _dataSet; }
        }


        public SqlInt32 AdverseEventId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.AdverseEvent.AdverseEventIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.AdverseEvent.AdverseEventIdColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public SqlInt32 SubjectId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.AdverseEvent.SubjectIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.AdverseEvent.SubjectIdColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public SqlInt32 ProjectId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.AdverseEvent.ProjectIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.AdverseEvent.ProjectIdColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public SqlInt32 SeriousnessId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.AdverseEvent.SeriousnessIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.AdverseEvent.SeriousnessIdColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public SqlInt32 CausalityId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.AdverseEvent.CausalityIdColumn); }
            set { DataSetUtils.SetIntValue(_thisRow, _dataSet.AdverseEvent.CausalityIdColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public bool IsResolved
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.AdverseEvent.IsResolvedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.AdverseEvent.IsResolvedColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public bool IsRequired
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.AdverseEvent.IsRequiredColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.AdverseEvent.IsRequiredColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public bool IsEventExpected
        {
            get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.AdverseEvent.IsEventExpectedColumn); }
            set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.AdverseEvent.IsEventExpectedColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public string AdverseEventName
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.AdverseEvent.AdverseEventNameColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.AdverseEvent.AdverseEventNameColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        public string AdverseEventDescription
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.AdverseEvent.AdverseEventDescriptionColumn); }
            set { DataSetUtils.SetStringValue(_thisRow, _dataSet.AdverseEvent.AdverseEventDescriptionColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        /// <summary>
        /// Unlike EndDate, a null begin date is never reported: a row with no begin date reads as
        /// today's date with no time part, while the row itself stays null until set.
        /// </summary>
        public DateTime BeginDate
        {
            get 
            {
                SqlDateTime value = DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.AdverseEvent.BeginDateColumn);
                
                if (value.IsNull)
                {
                    return DateTime.Today;
                }

                return ((DateTime)(value.Value));
            }

            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.AdverseEvent.BeginDateColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }


        /// <summary>
        /// Kept as SqlDateTime, so a null end date reaches the caller as IsNull rather than as a
        /// substituted value.
        /// </summary>
        public SqlDateTime EndDate
        {
            get { return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.AdverseEvent.EndDateColumn); }
            set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.AdverseEvent.EndDateColumn, value, _dataSet.AdverseEvent.LastUpdateUserIdColumn, _userId.Value); }
        }
	}
}
