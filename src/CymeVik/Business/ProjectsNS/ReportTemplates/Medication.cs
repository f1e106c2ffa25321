using System;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// An immutable medication record for reports; the short property names return the same data
    /// typed as object.
    /// </summary>
    public class Medication
    {
        private readonly int? _administrationRouteId;
        private readonly string _description;
        private readonly double _doseValue;
        private readonly DateTime? _endDate;
        private readonly string _genericName;
        private readonly string _indication;
        private readonly string _note;
        private readonly DateTime _startDate;
        private readonly double _timesPerDayValue;
        private readonly string _tradeName;
        private readonly string _unitOfMeasure;
        /// <summary>
        /// Loaded lazily on first use and then cached for each instance.
        /// </summary>
        private IDictionary<int, string> _administrationRoutes;

        /// <summary>
        /// Gets the administration route.
        /// <summary />
        public string AdministrationRoute
        {
            get
            {
                if (!this._administrationRouteId.HasValue)
                {
                    return null;
                }
                else
                {
                    // An id missing from the route list throws KeyNotFoundException.
                    return this.AdministrationRoutes[this._administrationRouteId.Value];
                }
            }
        }

        /// <summary>
        /// Gets the administration route.
        /// <summary />
        public object AR
        {
            get { return this.AdministrationRoute; }
        }

        /// <summary>
        /// Gets the description.
        /// <summary />
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets the dose of the medication.
        /// <summary />
        public double DoseValue
        {
            get { return this._doseValue; }
        }

        /// <summary>
        /// Gets the dose of the medication.
        /// <summary />
        public string Dose
        {
            get
            {
                // double.MinValue marks a dose that was not given, as NullMedication passes it,
                // and shows as empty text.
                if (Math.Abs(DoseValue - double.MinValue) < 0.0001) return "";
                // Formats with the current culture and every digit, for example 2.5 and mg give
                // "2.5 mg".
                return this._doseValue + " " + UnitOfMeasure;
            }
        }

        /// <summary>
        /// Gets the dose of the medication.
        /// <summary />
        public string DoseNTZ
        {
            get
            {
                if (this._doseValue == double.MinValue) return "";
                // The #.### format drops trailing zeros and rounds to three decimals; 2.5000 gives
                // "2.5 mg" and 0 gives " mg", since # shows no zero.
                return string.Format("{0:#.###} {1}", this._doseValue, this.UnitOfMeasure);
            }
        }

        /// <summary>
        /// Gets the end date of the medication.
        /// <summary />
        public object ED
        {
            get { return this.EndDate; }
        }

        /// <summary>
        /// Gets the end date of the medication.
        /// <summary />
        public string EndDate
        {
            get
            {
                if (this._endDate.HasValue)
                {
                    // Formats with the current culture's short date pattern; a missing end date
                    // gives an empty string.
                    return this._endDate.Value.ToShortDateString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the end date of the medication.
        /// <summary />
        public DateTime? EndDateDate
        {
            get { return this._endDate; }
        }

        /// <summary>
        /// Gets the generic name.
        /// <summary />
        public string GenericName
        {
            get { return this._genericName; }
        }

        /// <summary>
        /// Gets the generic name.
        /// <summary />
        public string GN
        {
            get { return this.GenericName; }
        }

        /// <summary>
        /// Gets the indication.
        /// <summary />
        public string Indication
        {
            get { return this._indication; }
        }

        public virtual bool IsNull
        {
            get { return false; }
        }

        public string Note
        {
            get { return this._note; }
        }

        /// <summary>
        /// Gets the start date for this medication.
        /// <summary />
        public string StartDate
        {
            get { return this._startDate.ToShortDateString(); }
        }

        /// <summary>
        /// Gets the start date for this medication.
        /// <summary />
        public object SD
        {
            get { return this.StartDateDate; }
        }

        /// <summary>
        /// Gets the start date for this medication.
        /// <summary />
        public DateTime StartDateDate
        {
            get { return this._startDate; }
        }

        /// <summary>
        /// Gets the times per day of these medications.
        /// <summary />
        public virtual object TimesPerDay
        {
            get
            {
                // double.MinValue marks a missing value and becomes an empty string. Otherwise the
                // result is a boxed double, so callers get a mixed type.
                if (Math.Abs(_timesPerDayValue - double.MinValue) < 0.0001) return "";
                return this._timesPerDayValue;
            }
        }

        public double TimesPerDayValue
        {
            get { return this._timesPerDayValue; }
        }

        /// <summary>
        /// Gets the trade name of this medication.
        /// <summary />
        public object TN
        {
            get { return this.TradeName; }
        }

        /// <summary>
        /// Gets the times per day of these medications.
        /// <summary />
        public object TPD
        {
            get { return this.TimesPerDay; }
        }

        /// <summary>
        /// Gets the trade name of this medication.
        /// <summary />
        public string TradeName
        {
            get { return this._tradeName; }
        }

        /// <summary>
        /// Gets the unit of measure of the dose.
        /// <summary />
        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
        }

        /// <summary>
        /// Gets the unit of measure of the dose.
        /// <summary />
        public object UOM
        {
            get { return UnitOfMeasure; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Medication" /> class.
        /// <summary />
        public Medication
            (
            string tradeName,
            string genericName,
            string description,
            string indication,
            DateTime startDate,
            DateTime? endDate,
            double dose,
            string unitOfMeasure,
            double timesPerDay,
            int? administrationRouteId,
            string note
            )
        {
            _administrationRouteId = administrationRouteId;
            _description = description;
            _doseValue = dose;
            _endDate = endDate;
            _genericName = genericName;
            _indication = indication;
            _startDate = startDate;
            _timesPerDayValue = timesPerDay;
            _tradeName = tradeName;
            _unitOfMeasure = unitOfMeasure;
            this._note = note;
        }

        private IDictionary<int, string> AdministrationRoutes
        {
            get
            {
                if (this._administrationRoutes == null)
                {
                    // The route list comes from the shared resource provider on the first read of
                    // AdministrationRoute.
                    this._administrationRoutes =
                        ResourceContext.ResourceProvider.GetList<int>(
                            ResourceType.EntityList, "AdministrationRoute");
                }

                return this._administrationRoutes;
            }
        }
    }
}
