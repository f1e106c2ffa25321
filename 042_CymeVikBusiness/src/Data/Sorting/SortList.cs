/*
 * Wraps a list of items, or of DataRows taken from an array or a table, and re-sorts it by a text
 * sort expression through LinqUtils. Setting SortExpression also stores a copy passed through
 * LinqUtils.ReverseSortDirection. Sort then uses either the plain expression or that stored copy,
 * depending on ReverseDirection. A flag set only by the DataRow constructors sends sorting through
 * the DataRow-specific helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Common.Core.Utils;



namespace CymeVik.Business.Data.Sorting
{
    public class SortList<T> : ListDecorator<T>
    {
        private string _currentSortExpression;
        /// <summary>
        /// True only after the two DataRow constructors; Sort then casts the items back to DataRow.
        /// </summary>
        private readonly bool _isDataRow;
        private string _sortExpression;
        private bool _reverseDirection;

        public bool ReverseDirection
        {
            get
            {
                return _reverseDirection;
            }
            set
            {
                _reverseDirection = value;
            }
        }

        public string SortExpression
        {
            get
            {
                return _sortExpression;
            }
            set
            {
                // Only a changed value refreshes the stored copy, so assigning the same expression
                // again leaves _currentSortExpression as it is.
                if(_sortExpression != value)
                {
                    _currentSortExpression = LinqUtils.ReverseSortDirection(value);
                    _sortExpression = value;
                }
            }
        }

        /// <summary>
        /// Cast&lt;T&gt; requires every DataRow to convert to T; otherwise ToList throws
        /// InvalidCastException.
        /// </summary>
        public SortList(DataRow[] rows)
                        : base(rows.Cast<T>().ToList())
        {
            _isDataRow = true;
        }

        public SortList(DataTable table)
            : base(table.Rows.Cast<T>().ToList())
        {
            _isDataRow = true;
        }

        public SortList(List<T> list)
            : base(list)
        {}

        /// <summary>
        /// This assigns through SortExpression, so _currentSortExpression is filled in as well.
        /// </summary>
        public SortList(List<T> list, string sortExpression)
            : base(list)
        {
            this.SortExpression = sortExpression;
        }

        public void RemoveAll(Predicate<T> predicate)
        {
            List.RemoveAll(predicate);
        }

        public void Sort()
        {
            // A null or empty expression leaves the list untouched.
            if(!string.IsNullOrEmpty(SortExpression))
            {
                if (ReverseDirection)
        		{
        			// We want to keep the sorting the user set at all times so
        			// we calc it here as we pass the sort expression to the sort function
                	_currentSortExpression = LinqUtils.ReverseSortDirection(_currentSortExpression);
                    // Each reversed call passes the stored copy through ReverseSortDirection once
                    // more and keeps the result, so the expression used depends on how many
                    // reversed sorts ran since SortExpression last changed; the sorted result
                    // replaces List rather than reordering it.
                    List = _isDataRow ?
                           LinqUtils.SortCollectionOfDataRows<T>(List.Cast<DataRow>(), _currentSortExpression) :
                           LinqUtils.SortCollection<T>(List, _currentSortExpression);
                }
                else
        		{
        			// The forward branch always uses SortExpression itself and never reads the
        			// stored copy.
        			List = _isDataRow ?
                            LinqUtils.SortCollectionOfDataRows<T>(List.Cast<DataRow>(), SortExpression) :
                            LinqUtils.SortCollection<T>(List, SortExpression);
                }
            }
        }
    }
}
