/*
 * A DateRange whose begin and end go to the base constructor, plus a read-only due date stored
 * alongside.
 */
using System;

using CymeVik.Core.Value;


namespace CymeVik.Business.Intervals
{
	public class IntervalTargetDateRanges : DateRange
	{
		DateTime _dueDate;


        public DateTime DueDate
        {
            get { return _dueDate; }
        }


        public IntervalTargetDateRanges(DateTime beginDate, DateTime endDate, DateTime dueDate) : base(beginDate, endDate)
		{
			_dueDate = dueDate;
		}
	}
}
