/*
 * Read-only set of four counts: total and double data entry variable groups, and total and double
 * data entry subjects. The constructor stores them in readonly fields, and getter-only properties
 * expose them. Nothing relates the counts, so a double data entry count above its total, or a
 * negative value, is kept as given.
 */
namespace CymeVik.Business.Reports
{
    public sealed class DoubleDataEntryStats
    {
        #region Private Variables

        private readonly int _totalVariableGroups;
        private readonly int _doubleDataEntryVariableGroups;
        private readonly int _totalSubjects;
        private readonly int _doubleDataEntrySubjects;

        #endregion

        #region Public Properties

        public int DoubleDataEntrySubjects
        {
            get { return _doubleDataEntrySubjects; }
        }

        public int DoubleDataEntryVariableGroups
        {
            get { return _doubleDataEntryVariableGroups; }
        }

        public int TotalSubjects
        {
            get { return _totalSubjects; }
        }

        public int TotalVariableGroups
        {
            get { return _totalVariableGroups; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Takes groups first, then subjects, with total before double data entry in each pair; all
        /// four are ints, so swapped arguments still compile.
        /// </summary>
        public DoubleDataEntryStats(int totalVariableGroups, int doubleDataEntryVariableGroups, int totalSubjects, int doubleDataEntrySubjects)
        {
            _totalVariableGroups = totalVariableGroups;
            _doubleDataEntryVariableGroups = doubleDataEntryVariableGroups;
            _totalSubjects = totalSubjects;
            _doubleDataEntrySubjects = doubleDataEntrySubjects;
        }

        #endregion
    }
}
