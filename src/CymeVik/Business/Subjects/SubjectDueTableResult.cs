using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// A helper table for obtaining data for the Subject Due Overview Grid on the 
    /// admin overview page.  This class is not fully functional as a business entity,
    /// do not call persistence methods.  This class was created as a result of
    /// a requirement from the client to create due time intervals (a.k.a. variable
    /// schedule) based off other fields other than to the subject's enrollment date.
    /// 
    /// This was a replacement for the EncounterView class (which eventually may 
    /// replace this class).
    /// 
    /// 	If expecting a single row back, return the single object
    ///		If expecting multiple rows back, create an IEnumerator object
    /// 
    ///		An alias, AS [ColumnName], can be used to map to a different anonymous 
    ///		object property.  If in a SELECT statement, an AS clause must be used.
    ///		Otherwise, the DataContext will log an error and return a null when
    ///		trying to parse that column.
    /// </summary>
    public class SubjectDueTableResult
    {
        /// <summary>
        /// Every column here is nullable, so rows from the query may leave any field empty.
        /// </summary>
        private Int32? _subjectId;
        /// <summary>
        /// No column Name is given, so the result column must be named SubjectId exactly, using an
        /// AS alias in the SELECT where needed.
        /// </summary>
        [Column(Storage = "_subjectId", DbType = "int", CanBeNull = true)]
        public Int32? SubjectId
        {
            get { return _subjectId; }
            set { _subjectId = value; }
        }

        private String _referenceId;
        [Column(Storage = "_referenceId", DbType = "varchar(80)", CanBeNull = true)]
        public String ReferenceId
        {
            get { return _referenceId; }
            set { _referenceId = value; }
        }

        private String _siteName;
        [Column(Storage = "_siteName", DbType = "varchar(80)", CanBeNull = true)]
        public String SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        private Int32? _intervalId;
        [Column(Storage = "_intervalId", DbType = "int", CanBeNull = true)]
        public Int32? IntervalId
        {
            get { return _intervalId; }
            set { _intervalId = value; }
        }

        private String _intervalName;
        [Column(Storage = "_intervalName", DbType = "varchar(80)", CanBeNull = true)]
        public String IntervalName
        {
            get { return _intervalName; }
            set { _intervalName = value; }
        }

        private DateTime? _dueDate;
        [Column(Storage = "_dueDate", DbType = "datetime", CanBeNull = true)]
        public DateTime? DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; }
        }

        /// <summary>
        /// Taken as returned by the query; nothing here computes it from DueDate.
        /// </summary>
        private Int32? _daysOverDue;
        [Column(Storage = "_daysOverDue", DbType = "int", CanBeNull = true)]
        public Int32? DaysOverDue
        {
            get { return _daysOverDue; }
            set { _daysOverDue = value; }
        }        
    }
}
