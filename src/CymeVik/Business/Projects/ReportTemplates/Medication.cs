/*
 * Holds one medication's details as read-only values and turns them into display text for report
 * templates. Absent values are kept as SqlTypes nulls, or as the minimum value for dose and times
 * per day, and the getters turn these into empty text. The short-named properties return the same
 * values typed as object.
 */
using System.Data.SqlTypes;

namespace CymeVik.Business.Projects.ReportTemplates
{
    public class Medication
    {
        #region Constructors

        public Medication(string tradeName, string genericName, string description,
            SqlDateTime startDate, SqlDateTime endDate, decimal dose, string unitOfMeasure, int timesPerDay,
            SqlInt32 administrationRouteId)
        {
            // Values are stored exactly as passed, with no checks, so a null or sentinel passed in
            // shows up later through the getters.
            _administrationRouteId = administrationRouteId;
            _description = description;
            _doseValue = dose;
            _endDate = endDate;
            _genericName = genericName;
            _startDate = startDate;
            _timesPerDayValue = timesPerDay;
            _tradeName = tradeName;
            _unitOfMeasure = unitOfMeasure;
        }

        #endregion

        #region Public Methods

        public string AdministrationRoute
        {
            get
            {
                // A null route id gives null. Otherwise the id's value is the key into the list
                // returned by ListManager, and the entry is cast to string.
                if (_administrationRouteId.IsNull)
                    return null;
                else
                    return (string)ListManager.Instance.SelectAdministrationRouteList()[_administrationRouteId.Value];
            }
        }

        public object AR
        {
            get { return AdministrationRoute; }
        }

        public string Description
        {
            get { return _description; }
        }

        public decimal DoseValue
        {
            get { return _doseValue; }
        }

        public string Dose
        {
            get
            {
                // decimal.MinValue marks a missing dose, which shows as empty text. Any other dose
                // keeps its scale, so 2.500 with "mg" gives "2.500 mg".
                if (DoseValue == decimal.MinValue) return "";
                else
                    return _doseValue.ToString() + " " + UnitOfMeasure;
            }
        }

        public string DoseNTZ
        {
            get
            {
                // The "#.###" format rounds to three places and drops trailing zeros and a leading
                // zero, so 2.500 gives "2.5 mg" and 0.5 gives ".5 mg".
                if (DoseValue == decimal.MinValue) return "";
                else
                    return string.Format("{0:#.###} {1}", _doseValue, UnitOfMeasure);
            }
        }

        public object ED
        {
            get { return EndDate; }
        }

        public string EndDate
        {
            get
            {
                // Uses the current culture's short date format, and a null end date gives empty
                // text.
                if (_endDate.IsNull)
                    return string.Empty;
                else
                    return _endDate.Value.ToShortDateString();
            }
        }

        public SqlDateTime EndDateDate
        {
            get { return _endDate; }
        }

        public string GenericName
        {
            get { return _genericName; }
        }

        public string GN
        {
            get { return GenericName; }
        }

        /// <summary>
        /// Returns false here. It is virtual, so a subclass can override it.
        /// </summary>
        public virtual bool IsNull
        {
            get { return false; }
        }

        public string StartDate
        {
            get
            {
                if (_startDate.IsNull)
                    return string.Empty;
                else
                    return _startDate.Value.ToShortDateString();
            }
        }

        /// <summary>
        /// Returns the start date as a DateTime, not the formatted text, while ED returns the
        /// EndDate text.
        /// </summary>
        public object SD
        {
            get { return StartDateDate; }
        }

        public System.DateTime StartDateDate
        {
            // A null start becomes DateTime.MinValue, so MedicationsAsOf treats it as starting
            // before any date.
            get { return _startDate.IsNull ? System.DateTime.MinValue : _startDate.Value; }
        }

        public virtual object TimesPerDay
        {
            get
            {
                // int.MinValue marks a missing count and gives "", so callers may get either a
                // string or a boxed int.
                if (_timesPerDayValue == SqlInt32.MinValue) return "";
                return _timesPerDayValue;
            }
        }

        public int TimesPerDayValue
        {
            get { return _timesPerDayValue; }
        }

        public object TN
        {
            get { return TradeName; }
        }

        public object TPD
        {
            get { return TimesPerDay; }
        }

        public string TradeName
        {
            get { return _tradeName; }
        }

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
        }

        public object UOM
        {
            get { return UnitOfMeasure; }
        }

        #endregion

        #region Private Fields

        private readonly SqlInt32 _administrationRouteId;
        private readonly string _description;
        private readonly decimal _doseValue;
        private readonly SqlDateTime _endDate;
        private readonly string _genericName;
        private readonly SqlDateTime _startDate;
        private readonly int _timesPerDayValue;
        private readonly string _tradeName;
        private readonly string _unitOfMeasure;

        #endregion
    }
}
