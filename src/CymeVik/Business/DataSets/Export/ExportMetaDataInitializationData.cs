/*
 * Gathers the inputs an export run works from: column metadata, calculated-variable constituents
 * grouped by key, the data set, the intervals to run and the sites. Two setters do work on
 * assignment. IntervalsToExecuteFor numbers the intervals in list order and notes whether any of
 * them is not Fixed, and Sites builds a SiteDictionary keyed by SiteId.
 * IntervalToExecuteForByIntervalId is built lazily from the interval list on its first read, so
 * the intervals must be assigned before that.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class ExportMetaDataInitializationData
    {
        private List<ExportMetaDataIntervalRecord> _intervalsToExecuteFor;
        private IList<Site> _sites;
        private Dictionary<int, ExportMetaDataIntervalRecord> _intervalToExecuteForByIntervalId;

        public List<ExportMetaDataColumnDataRecord> ColumnMetaData { get; set; }

        public ILookup<int, ExportMetaDataCalculatedVariableRecord> CalculationConstituentVariables { get; set; }

        public DataSet DataSet { get; internal set; }

        public bool HasNonFixedInterval { get; private set; }

        public List<ExportMetaDataIntervalRecord> IntervalsToExecuteFor
        {
            get { return _intervalsToExecuteFor; }
            set
            {
                // Numbering starts at 1 in list order: a list of three intervals gets 1, 2 and 3,
                // and the strings "1", "2" and "3". The records are changed in place, and a null
                // list throws when the foreach starts.
                int sequenceNumber = 1;
                foreach (ExportMetaDataIntervalRecord interval in value)
                {
                    interval.IntervalSequenceNumber = sequenceNumber;
                    interval.IntervalSequenceNumberString = sequenceNumber.ToString();
                    sequenceNumber++;

                    if (interval.IntervalTypeId != (int)IntervalType.Fixed)
                    {
                        // Only ever set to true here; a single non-Fixed interval in the list is
                        // enough.
                        HasNonFixedInterval = true;
                    }
                }
                _intervalsToExecuteFor = value;
            }
        }

        public Dictionary<int, ExportMetaDataIntervalRecord> IntervalToExecuteForByIntervalId
        {
            get
            {
                // Built on the first read from the current interval list and cached after that; a
                // duplicate IntervalId makes Dictionary.Add throw ArgumentException.
                if (_intervalToExecuteForByIntervalId == null)
                {
                    _intervalToExecuteForByIntervalId = new Dictionary<int, ExportMetaDataIntervalRecord>();

                    foreach (ExportMetaDataIntervalRecord interval in _intervalsToExecuteFor)
                    {
                        _intervalToExecuteForByIntervalId.Add(interval.IntervalId, interval);
                    }
                }
                return _intervalToExecuteForByIntervalId;
            }
        }

        public HashSet<IntervalVariableGroupMetaData> IntervalVariableGroups { get; set; }

        public IDictionary<int, Site> SiteDictionary { get; private set; }

        public IList<Site> Sites
        {
            get { return _sites; }
            set
            {
                _sites = value;
                // Rebuilt on each assignment so lookups by SiteId match the list; duplicate SiteId
                // values make ToDictionary throw ArgumentException.
                SiteDictionary = value.ToDictionary(s => s.SiteId);
            }
        }
    }
}
