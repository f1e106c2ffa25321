/*
 * Carries what an export run needs: column records, a lookup of calculated-variable constituents,
 * the DataSet, intervals, variable groups and sites. Assigning IntervalsToExecuteFor numbers the
 * records in list order. IntervalToExecuteForByIntervalId is built from that list on first read
 * and then cached. Assigning Sites rebuilds SiteDictionary keyed by SiteId.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Security;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class ExportMetaDataInitializationData
    {
        private List<ExportMetaDataIntervalRecord> _intervalToExecuteFor;
        private IList<Site> _sites;
        private Dictionary<int, ExportMetaDataIntervalRecord> _intervalToExecuteForByIntervalId;

        public List<ExportMetaDataColumnDataRecord> ColumnMetaData { get; set; }

        public ILookup<int, ExportMetaDataCalculatedVariableRecord> CalculationConstituantVariables { get; set; }

        public DataSet DataSet { get; internal  set; }

        public List<ExportMetaDataIntervalRecord> IntervalsToExecuteFor
        {
            get { return _intervalToExecuteFor; }
            set
            {
                // Numbers the caller's records in place from 1: three intervals get 1, 2, 3 and
                // "1", "2", "3". A null list throws before anything is stored.
                var i = 1;
                foreach (var intervalRecord in value)
                {
                    intervalRecord.IntervalSequenceNumber = i;
                    intervalRecord.IntervalSequenceNumberString = i.ToString();
                    i++;
                }
                _intervalToExecuteFor = value;
            }
        }

        public Dictionary<int, ExportMetaDataIntervalRecord> IntervalToExecuteForByIntervalId
        {
            get
            {
                // Built once from the current list. Reassigning IntervalsToExecuteFor later leaves
                // this cache stale, and a duplicate IntervalId makes Add throw.
                if (_intervalToExecuteForByIntervalId == null)
                {
                    _intervalToExecuteForByIntervalId = new Dictionary<int, ExportMetaDataIntervalRecord>();
                   foreach (var exportMetaDataIntervalRecord in _intervalToExecuteFor)
                   {
                       _intervalToExecuteForByIntervalId.Add(exportMetaDataIntervalRecord.IntervalId, exportMetaDataIntervalRecord);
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
                // ToDictionary throws on a duplicate SiteId after _sites has already been
                // replaced, so the two can disagree.
                SiteDictionary = value.ToDictionary(s => s.SiteId);
            }
        }
    }
}
